/*
 * Keeps a list of enemy transforms inside this object's sphere trigger and, on request, returns
 * the direction to the closest living enemy that no wall blocks. Trigger enter and exit add or
 * remove the transform of whichever of the two enemy component types is found on the collider or
 * its parents. Under the web control type, both trigger handlers do nothing. GetNearDirection
 * calls GetNear, which prunes destroyed or out-of-range entries and then scans the rest. The
 * static instance is set by whichever zone wakes last.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoAimZone : MonoBehaviour
{
    public static AutoAimZone instance;

    public LayerMask wallMask;

    /// <summary>
    /// Each trigger enter adds one entry, so an enemy with two colliders appears twice, and each
    /// exit removes one copy.
    /// </summary>
    private List<Transform> targetsPool;
    private Transform myTransform;
    /// <summary>
    /// Read once in Awake from a SphereCollider on this object, so later changes to the collider
    /// radius are not seen here.
    /// </summary>
    private float radius;


    private void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    private void CreateSingleton()
    {
        instance = this;
    }
    private void Initialize()
    {
        targetsPool = new List<Transform>();
        myTransform = transform;
        radius = GetComponent<SphereCollider>().radius;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (InputControl.instance.controlType == ControlType.Web) 
            return;
        
        Enemy script = other.GetComponentInParent<Enemy>();
        if (script)
            targetsPool.Add(script.transform);
        else {
            Quasatec.Enemies.EnemyNew scriptNew = other.GetComponentInParent<Quasatec.Enemies.EnemyNew>();
            if (scriptNew) {
                targetsPool.Add(scriptNew.transform);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (InputControl.instance.controlType == ControlType.Web)
            return;

        Enemy script = other.GetComponentInParent<Enemy>();
        if (script)
            targetsPool.Remove(script.transform);
        else {
            Quasatec.Enemies.EnemyNew scriptNew = other.GetComponentInParent<Quasatec.Enemies.EnemyNew>();
            if (scriptNew) {
                targetsPool.Remove(scriptNew.transform);
            }
        }
    }

    private Transform GetNear()
    {
        ClearPool();

        Transform nearest = null;
        // Starting bound, so a target 1000 units or more away is never chosen.
        float minDist = 1000f;
        float myDist = 0f;

        for (int i = 0; i < targetsPool.Count; i++)
        {
            Transform target = targetsPool[i];

            if (!EnemyIsAlive(target))
                continue;

            Vector3 targetPosition = target.transform.position;
            // Flattens the target to this object's height so the wall ray runs horizontally and
            // its length is the horizontal distance.
            targetPosition.y = myTransform.position.y;
            Vector3 dir = (targetPosition - myTransform.position).normalized;
            float distance = Vector3.Distance(targetPosition, myTransform.position);
            if (isWallThere(dir, distance))
                continue;

            // The ranking uses the full 3D distance, not the flattened distance used for the wall
            // check.
            myDist = Vector3.Distance(myTransform.position, target.transform.position);

            if (myDist < minDist)
            {
                minDist = myDist;
                nearest = target.transform;
            }
        }

        return nearest;
    }
    /// <summary>
    /// Checks only the stored transform itself, not its parents, and that is the transform the
    /// trigger handlers store; a transform with neither component counts as dead.
    /// </summary>
    private bool EnemyIsAlive(Transform enemyTransform)
    {
        Enemy script = enemyTransform.GetComponent<Enemy>();
        if (script) {
            return script.isAlive;
        } else {
            Quasatec.Enemies.EnemyNew scriptNew = enemyTransform.GetComponent<Quasatec.Enemies.EnemyNew>();
            return scriptNew && scriptNew.isAlive;
        }
    }

    /// <summary>
    /// Returns a unit vector that keeps its vertical part, or Vector3.zero when no target
    /// qualifies, so callers can test for zero.
    /// </summary>
    public Vector3 GetNearDirection()
    {
        Transform target = GetNear();
        if (target == null)
            return Vector3.zero;
        
        return (target.position - myTransform.position).normalized;
    }

    /// <summary>
    /// Restarts the scan after every removal so indices stay valid. For example, with three entries
    /// and a null at index 1, the first pass removes it and breaks, and the second pass checks the
    /// remaining two and ends. Destroyed objects compare equal to null here.
    /// </summary>
    private void ClearPool()
    {
        bool repSearch = true;
        while (repSearch) 
        {
            repSearch = false;
            for (int i = 0; i < targetsPool.Count; i++)
            {
                if (targetsPool[i] == null)
                {
                    targetsPool.RemoveAt(i);
                    repSearch = true;
                    break;
                }
                // Compares 3D distance from the centre with the collider radius as read in Awake,
                // without applying transform scale.
                if (Vector3.Distance(myTransform.position, targetsPool[i].position) > radius)
                {
                    targetsPool.RemoveAt(i);
                    repSearch = true;
                    break;
                }
            }
        }
    }
    private bool isWallThere(Vector3 _direction, float _distance)
    {
        // Only colliders on layers in wallMask block the line to a target.
        if (Physics.Raycast(myTransform.position, _direction, _distance, wallMask.value))
            return true;

        return false;
    }
}
