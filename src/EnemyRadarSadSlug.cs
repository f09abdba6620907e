using UnityEngine;

/// <summary>
/// Этот класс определяет обнаружили ли грустного слизняка враги или нет.
/// </summary>
public class EnemyRadarSadSlug : MonoBehaviour
{
    // Ссылка на грустного слизняка.
    public SadSlug baseSadSlug;
    // Определяет зону в которой грустный слизняк может определять врагов.
    public float raduis;

    [Space(6)]
    // Включает/отключает дебаг логи.
    public bool isDebug;


    // Ссылка на коллайдер.
    private SphereCollider col;


    void Awake()
    {
        col = GetComponent<SphereCollider>();
        col.radius = raduis;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Enemy")) return;

        Enemy enemy = other.GetComponentInParent<Enemy>();
        if (enemy == null) return;

        baseSadSlug.AddEnemy(enemy);
        Log(enemy.name + " added to list");
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Enemy")) return;

        Enemy enemy = other.GetComponentInParent<Enemy>();
        if (enemy == null) return;

        baseSadSlug.RemoveEnemy(enemy);
        Log(enemy.name + " remove from list");
    }

    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }
}
