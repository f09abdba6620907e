/*
 * Health bar for one enemy. Initialize must bind the enemy before Show, which activates the bar
 * and sets the slider to current over full lives, so 45 of 150 gives 0.3. Deactivate hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobLifeBar : MonoBehaviour
{
    public Slider lifeBarSlider;

    private Enemy baseEnemy;

    public void Initialize(Enemy _baseEnemy)
    {
        baseEnemy = _baseEnemy;
    }

    public void Show()
    {
        Activate();
        ShowLifes();
    }

    private void ShowLifes()
    {
        // The float cast avoids integer division, which would give 0 for any partial health.
        float fillValue = baseEnemy.GetCurrentLifes() / (float)baseEnemy.GetFullLifes();
        lifeBarSlider.value = fillValue;
    }

    private void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
