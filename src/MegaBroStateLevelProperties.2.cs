using System.Collections.Generic;
using UnityEngine;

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

public class MegaBroProperties
{

}
