/*
 * A trigger sphere that notices colliders tagged Player and hands their transform to its enemy,
 * through SetTarget for an Enemy or Triggered for an EnemyNew. Awake sets the collider radius to
 * match radius. Scan repeats the check on demand with an overlap query, which covers a player
 * already inside the sphere, where no enter event fires.
 */
using Quasatec.Enemies;
using UnityEngine;

public class PlayerRadar : MonoBehaviour
{
    public LayerMask playerMask = 9;
    public float radius = 1;

    public Enemy baseEnemy;
    public EnemyNew baseEnemyNew;

    [Space(6)]
    public bool isDebug = false;

    private SphereCollider sCollider;

    private void Awake()
    {
        sCollider = GetComponent<SphereCollider>();
        sCollider.radius = radius;
    }

    public void Scan()
    {
        // Scan only notifies baseEnemy, so it needs baseEnemy assigned; the first Player-tagged
        // hit wins.
        Collider[] hits = Physics.OverlapSphere(transform.position, radius, playerMask.value);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].CompareTag("Player"))
            {
                baseEnemy.SetTarget(hits[i].transform);
                return;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (baseEnemy)
            {
                baseEnemy.SetTarget(other.transform);
            }

            if (baseEnemyNew)
            {
                baseEnemyNew.Triggered(other.transform);
            }
        }
    }

    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }
}
