/*
 * Component that tags an object with an EnemyType set in the Inspector.
 */
using UnityEngine;

public class EnemyLevelConfig : MonoBehaviour
{
    public EnemyType type;
} 
