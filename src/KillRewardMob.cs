/*
 * Spawns at most one reward per kill, picked from the properties by a single roll against
 * cumulative chances.
 */
using UnityEngine;

public class KillRewardMob : KillReward
{
    public override void SpawnRewards()
    {
        if (!alreadySpawned)
        {
            alreadySpawned = true;

            var existingDirect = GetAvailableDirections();
            GameObject reward = ChooseReward();

            if (reward != null)
                SpawnReward(reward, existingDirect);
        }
    }

    GameObject ChooseReward()
    {
        // With chances 30 and 50, rolls below 30 pick the first entry, rolls from 30 to 80 the
        // second, and the rest nothing.
        float rndChance = Random.Range(0f, 100);
        float chancesSum = 0;

        for (int i = 0; i < killProps.Length; i++)
        {
            chancesSum += killProps[i].chance;
            if (rndChance < chancesSum)
            {
                return killProps[i].pref;
            }
        }
        return null;
    }
}
