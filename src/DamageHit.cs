/*
 * Keeps a fixed pool of damage-number animations, all hidden on Awake, and shows a number with the
 * first one that is not active in the hierarchy.
 */
using UnityEngine;

public class DamageHit : MonoBehaviour
{
    public DamageHitAnim[] values;

    private void Awake()    
    {
        DeactivateAll();
    }

    private DamageHitAnim GetAvailable()
    {
        for(int n = 0; n < values.Length; n++)
        {
            if(!values[n].gameObject.activeInHierarchy)
            {
                return values[n];
            }
        }

        return null;
    }

    public void DeactivateAll()
    {
        for(int n = 0; n < values.Length; n++)
        {
            values[n].gameObject.SetActive(false);
        }
    }

    public void Play(int damage)
    {
        DamageHitAnim value = GetAvailable();

        // When every entry is busy, the number is dropped and an error is logged; the pool never
        // grows.
        if(value == null)
        {
            Debug.LogError("Не хватило свободных показателей урона.");
            return;
        }

        value.Play(damage.ToString());
    }
}
