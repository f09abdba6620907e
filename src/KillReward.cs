/*
 * Scatters reward pickups around the object once. It casts rays along each of the eight directions
 * and keeps those with no wall within maxDistance. Each configured chance is then rolled
 * independently, and every winning prefab is launched along a randomly picked free direction.
 * Subclasses reuse the direction search and the launch step while replacing the selection rule.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Makes rewards appear around object.
/// 
/// Multiple rewards may appear at once if they have big chance percentage.
/// (No rewards can appear at all too :))
/// </summary>
public class KillReward : MonoBehaviour
{
    public float maxDistance = 3f;
    public LayerMask wallMask;
    public KillRewartProperties[] killProps;
    /// <summary>
    /// Set on the first SpawnRewards call, so repeated calls produce nothing.
    /// </summary>
    protected bool alreadySpawned;

    /// <summary>
    /// Spawns rewards that were lucky enough.
    /// </summary>
    public virtual void SpawnRewards()
    {
        if (alreadySpawned) return;
        alreadySpawned = true;

        var existingDirect = GetAvailableDirections();
        if (existingDirect.Count == 0)
        {
            Debug.LogError("Can not find any available directions.");
            return;
        }

        for (int i = 0; i < killProps.Length; i++)
        {
            if (DoSpawn(killProps[i]))
                SpawnReward(killProps[i].pref, existingDirect);
        }
    }

    /// <summary>
    /// Returns list of directions that are free (no walls there).
    /// </summary>
    protected List<Vector3> GetAvailableDirections()
    {
        Vector3[] directions = Directions.EightDirections;
        List<Vector3> availDirections = new List<Vector3>();

        for (int i = 0; i < directions.Length; i++)
        {
            if (IsWallThere(directions[i], maxDistance) == false)
            {
                availDirections.Add(directions[i]);
            }
        }


        // Falling back to a zero vector keeps the list non-empty, so the random pick in
        // SpawnReward always has an index.
        if (availDirections.Count == 0)
        {
            Debug.LogError("Can not find any available directions.");
            availDirections.Add(Vector3.zero);
        }

        return availDirections;
    }




    bool DoSpawn(KillRewartProperties props)
    {
        // A chance of exactly 100 skips the roll and the pickup lookup entirely.
        if (props.chance == 100) return true;

        float rndChance = Random.Range(0f, 100f);
        var killRewardPickUp = props.pref.GetComponent<KillRewardPickUp>();

        // With a booster active, a matching pickup type gets three extra percentage points; e.g.
        // chance 20 spawns on rolls below 23. A non-matching type falls through to the next check.
        if (BoosterManager.clothes_nkBooster)
        {
            if (killRewardPickUp.type == KillRewardType.NK)
            {
                return rndChance < props.chance + 3f;
            }
        }

        if (BoosterManager.clothes_bulletBooster)
        {
            if (killRewardPickUp.type == KillRewardType.Bullet)
            {
                return rndChance < props.chance + 3f;
            }
        }

        return rndChance < props.chance;
    }

    bool IsWallThere(Vector3 direction, float distance)
    {
        // Rays start 0.3 units above the pivot, the same height rewards spawn at, and only hit
        // layers in wallMask.
        if (Physics.Raycast(transform.position + Vector3.up * 0.3f, direction, distance, wallMask.value))
            return true;
        return false;
    }





    protected void SpawnReward(GameObject pref, List<Vector3> directions)
    {
        
        // Integer Random.Range excludes the upper bound, so the index always falls within the
        // list.
        int rndDir = Random.Range(0, directions.Count);
        var go = GameObject.Instantiate(pref);

        go.transform.position = transform.position + Vector3.up * 0.3f;

        // The prefab must carry a KillRewardController, which applies the launch impulse.
        go.GetComponent<KillRewardController>().Fly(directions[rndDir]);
    }
}
