/*
 * Trigger relay for an enemy: touching the RicochetElement layer reports an obstacle collision,
 * and with damageToPlayer set, touching the Player layer makes the enemy hit the Control found.
 */
using UnityEngine;

public class HitBoxEnemy : MonoBehaviour
{
    public Enemy baseEnemy;
    public bool damageToPlayer;

    private void OnTriggerEnter(Collider other)
    {
        int otherLayer = other.gameObject.layer;

        if (otherLayer == LayerMask.NameToLayer("RicochetElement"))
        {
            baseEnemy.StartCollisionObstacles();
        }

        if (damageToPlayer && otherLayer == LayerMask.NameToLayer("Player"))
        {
            Control control = other.GetComponentInParent<Control>();

            if(control != null)
            {
                baseEnemy.HitPlayer(control);
            }
        }
    }
}
