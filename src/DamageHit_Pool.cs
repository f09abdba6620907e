/*
 * Hides every damage animation in its array on Awake; its lookup returns the first entry that is
 * inactive in the hierarchy, or null when all are showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageHit_Pool : MonoBehaviour
{
    public float deactivateTime;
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

    private void DeactivateAll()
    {
        for(int n = 0; n < values.Length; n++)
        {
            values[n].gameObject.SetActive(false);
        }
    }

}
