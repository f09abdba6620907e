using UnityEngine;

/// <summary>
/// Этот абстрактный класс является родительским для всех состояний.
/// </summary>
[System.Serializable]
public abstract class SlytherinState : MonoBehaviour
{
    // Ссылка на слизерена.
    protected Slytherin slytherin;
    // Ссылка на рб слизерена.
    protected Rigidbody rb;
    // Ссылка на игрока.
    protected Transform target;
    // Ссылка на трансформ.
    protected Transform myTransform;
    // Ссылка на контроллер анимаций.
    protected SlytherinAnimController animController;


    // Свойство для определения - инициализировано ли состояние.
    protected bool isInitialized { get { return slytherin != null; } }


    // Метод инициализации состояния.
    public void Setup(Slytherin _slytherin)
    {
        slytherin = _slytherin;
        BaseInitialize();

        Initialize();

        SetActive(true);
    }


    // Этот метод является расширенным методом Initialize().
    private void BaseInitialize()
    {
        rb = slytherin.rigidbody;
        target = slytherin.target;
        animController = slytherin.animController;
        myTransform = transform;
    }

    // Метод инициализации (Некоторые состояния имеют дополнительный метод инициализации).
    protected virtual void Initialize()
    {

    }


    // Метод, который включает/выключает состояние.
    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
        if (!state) StopState();
    }

    // Метод, который останавливает статус выполнения состояния.
    protected abstract void StopState();


    // Метод, который устанавливает очередность метода PlayState().
    public abstract void PlayState();


    // Метод поворота слизерена в направлении игрока.
    protected void Rotate(Vector3 direction)
    {
        if (direction.x < 0) animController.TurnLeft();
        else animController.TurnRight();
    }


    // Метод, который прорверяет, есть ли стена на определенной дистанции в напрвлении цели.
    protected bool IsWallThere(Vector3 direction)
    {
        if (target != null)
        {
            Transform _muzzle = slytherin.muzzle;
            LayerMask _wallMask = slytherin.wallMask;
            float dist = Vector3.Distance(target.position, _muzzle.position);

            return Physics.Raycast(_muzzle.position, direction, dist, _wallMask.value);
        }
        return true;
    }


    // Метод, который прорверяет, есть ли стена на определенной дистанции в напрвлении цели.
    // (запущает IsWallThere и инвертирует его).
    protected bool NotWallThere(Vector3 direction)
    {
        return !IsWallThere(direction);
    }


    // Виртульный метод обработки всех тригеров в аниматоре (срабатывающих по мере анимирования).
    public virtual void AnimTriggered()
    {

    }
}
