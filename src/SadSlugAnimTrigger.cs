using UnityEngine;

/// <summary>
/// Этот класс обрабатывает тригеры, срабатывающие в анимации грустного слизняка.
/// </summary>
public class SadSlugAnimTrigger : MonoBehaviour
{
    // Ссылка на базового врага.
    public SadSlug baseEnemy;


    // Завершение анимации каста.
    public void CastIsOver()
    {
        baseEnemy.CastIsOver();
    }

    // Метод оживления врагов.
    public void RebirthSkill()
    {
        baseEnemy.RebirthSkill();
    }
}
