/*
 * Maps a zero-based level to a strategy that picks the boss's next state type from current lifes,
 * current state and whether it has healed. CreateProperties returns the first- to fourth-level
 * objects for 0 to 3, and the fifth for any other value, including negatives. The lower part holds
 * serializable per-state tuning classes that share the empty MegaBroProperties base as a common
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MegaBroStateLevelProperties 
{
    public abstract MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false);

    public static MegaBroStateLevelProperties CreateProperties(int level)
    {
        switch(level)
        {
            case 0 : return new MegaBroFirstLevelProperties();
            case 1 : return new MegaBroSecondLevelProperties();
            case 2 : return new MegaBroThirdLevelProperties();
            case 3 : return new MegaBroFourthLevelProperties();
            default: return new MegaBroFifthLevelProperties();
        }
    }
}

#region First level properties

/// <summary>
/// At level 0 the state never changes.
/// </summary>
public class MegaBroFirstLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
        return curStateType;
    }
}

#endregion

#region Level properties
    
public class MegaBroSecondLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
    	// Lifes are absolute here: above 20 the state stays, and at 20 or less it is Invisible,
    	// healed or not.
    	if(curLifes > 20)
    		return curStateType;

    	return MegaBroStateType.Invisible;
    }
}

#endregion

#region Level properties

public class MegaBroThirdLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
    	// Example: 15 lifes in Base gives Invisible; 15 in Invisible matches no branch and falls
    	// through to the random pick; 8 in Invisible gives Heal.
    	if(wasHealed == false)
    	{
    		if(curLifes > 20){
    			return curStateType;
    		}
    		else if(curLifes <= 20 && curStateType != MegaBroStateType.Invisible){
    			return MegaBroStateType.Invisible;
    		}
    		else if(curLifes <= 10 && curStateType != MegaBroStateType.Heal){
    			return MegaBroStateType.Heal;
    		}
    	}
    	
    	// Reached after healing, or when Invisible with 11 to 20 lifes: any state but Heal becomes
    	// Base or Invisible at random, and Heal is kept.
    	if(curStateType != MegaBroStateType.Heal){
    		var options = new MegaBroStateType[]{
    			MegaBroStateType.Base,
    			MegaBroStateType.Invisible
    		};
    		int rnd = Random.Range(0, options.Length);

			return options[rnd];
    	}

    	return curStateType;
    }
}

#endregion

#region Level properties

public class MegaBroFourthLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
    	if(wasHealed == false)
    	{
    		if(curLifes > 20){
    			return curStateType;
    		}
    		else if(curLifes <= 20 && curStateType != MegaBroStateType.Invisible){
    			return MegaBroStateType.Invisible;
    		}
    		else if(curLifes <= 10 && curStateType != MegaBroStateType.Heal){
    			return MegaBroStateType.Heal;
    		}
    	}
    	
    	// Same pre-heal rules as the third level, but the fall-through moves to Shaman unless the
    	// state is already Heal or Shaman.
    	if(curStateType != MegaBroStateType.Heal && curStateType != MegaBroStateType.Shaman){
    		return MegaBroStateType.Shaman;
    	}

    	return curStateType;
    }
}

#endregion

/// <summary>
/// Serializable, so these tuning fields show and save in the inspector when a Unity object holds
/// them.
/// </summary>
[System.Serializable]
public class MegaBroBaseStateProperties : MegaBroProperties
{
    public float speed;
    public float maxDistance;
}

[System.Serializable]
public class MegaBroInvisStateProperties : MegaBroProperties
{
    public float undgrndSpeed;
    public float restDuration;
    public float minDistance;
    public float maxDistance;
}

[System.Serializable]
public class MegaBroHealStateProperties : MegaBroProperties
{
    public MegaBroTotem totemPref;
    public float minDistance;
    public float maxDistance;
    /// <summary>
    /// These defaults apply to new instances; values already serialized replace them.
    /// </summary>
    public float restDuration = 1f;
    [Space(6)]
    public int countOfTotems = 4;
    [Space(6)]
    public float healPeriod = 2f;
    public int maxHealLifes = 20;
    public int healLifes = 1;
}

[System.Serializable]
public class MegaBroShamanStateProperties : MegaBroProperties
{
    public float minEnemyDistance;
    public float maxEnemyDistance;
    [Space(6)]
    public float maxWalkDistance;
    public float speed;
    public float restDuration = 1f;
    [Space(6)]
    public List<Enemy> enemyPrefs = new List<Enemy>();
    public int minEnemyCount = 3;
    public int maxEnemyCount = 5;

}

[System.Serializable]
public class MegaBroExplosiveStateProperties : MegaBroProperties
{
    [Space(6)]
    public float speed;
    [Space(6)]
    public float maxDistance;
    public float restDuration = 1f;
}

/// <summary>
/// Empty base type shared by all state property classes.
/// </summary>
public class MegaBroProperties
{

}
