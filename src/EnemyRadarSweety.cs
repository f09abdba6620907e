/*
 * Reports enemies entering and leaving a trigger sphere, sized from raduis in Awake, to
 * baseSweety; only Enemy-tagged colliders with an Enemy in their parents count, and that Enemy's
 * own transform is passed rather than the collider's.
 */
using UnityEngine;

public class EnemyRadarSweety : MonoBehaviour
{
    public Sweety baseSweety;
    public float raduis;

    SphereCollider col;

    void Awake ()
    {
        col = GetComponent<SphereCollider>();
        col.radius = raduis;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Enemy"))
            return;

        Enemy enemy = other.GetComponentInParent<Enemy>();
        if (enemy == null)
            return;

        baseSweety.AddEnemy(enemy.transform);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Enemy"))
            return;

        Enemy enemy = other.GetComponentInParent<Enemy>();
        if (enemy == null)
            return;

        baseSweety.RemoveEnemy(enemy.transform);
    }
}
