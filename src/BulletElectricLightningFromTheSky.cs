/*
 * Keeps a pool of three lightning bolt effects and strikes a chosen enemy from directly above. A
 * bolt whose ManualMode is true counts as free; Play takes the first free one, positions it from
 * height 20 down to the enemy and sets ManualMode false. LiveRoutine returns it to the pool after
 * a random time between durationMin and durationMax. When all three are busy, Play does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.LightningBolt;

public class BulletElectricLightningFromTheSky : MonoBehaviour
{
    public LightningBoltScript lightningPref;
    [Space(6)]
    public float durationMin;
    public float durationMax;

	List<LightningBoltScript> lightningsPool;

    #region Unity Events:

    void Awake()
    {
        InitLightning();
    }

    #endregion

    void InitLightning()
	{
        lightningsPool = new List<LightningBoltScript>();
		int max = 3;
		for (int i=0; i<max; i++)
		{
			LightningBoltScript l = Instantiate<LightningBoltScript>(lightningPref, transform);
			// ManualMode doubles as the free flag that GetAvailableLightning looks for, so every
			// pooled bolt starts free.
			l.ManualMode = true;
			lightningsPool.Add(l);
		}
    }

    float GetRandomDuration()
    {
        return Random.Range(durationMin, durationMax);
    }

	LightningBoltScript GetAvailableLightning()
	{
		foreach (LightningBoltScript l in lightningsPool)
		{
			if (l.ManualMode)
				return l;
		}

		return null;
	}

    public void Play(Enemy enemy)
	{
		LightningBoltScript lightning = GetAvailableLightning();

        if (lightning != null)
        {
			lightning.StartObject.transform.position = GetUpPosition(enemy);
            lightning.EndObject.transform.position = enemy.transform.position;
            lightning.ManualMode = false;

			// Started by name with the bolt as its argument, so several bolts can run their timers
			// at once.
			StartCoroutine("LiveRoutine", lightning);
        }
    }

    Vector3 GetUpPosition(Enemy enemy)
    {
        float height = 20;
        Vector3 pos = enemy.transform.position;
        // Sets world height 20, whatever the enemy's own height, keeping its x and z.
        pos.y = height;

        return pos;
    }

    IEnumerator LiveRoutine(LightningBoltScript lightning)
    {
        float duration = GetRandomDuration();
        yield return new WaitForSeconds(duration);

		lightning.ManualMode = true;
    }
}
