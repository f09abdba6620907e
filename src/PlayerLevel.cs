/*
 * Keeps the player level in PlayerPrefs under "player_level". Reading Level first writes 0 if the
 * key is missing, IncLevel stores Level + 1, and level 0 counts as the tutorial.
 */
using UnityEngine;

public class PlayerLevel : MonoBehaviour
{
    public static void IncLevel()
    {
        PlayerPrefs.SetInt(playerLevelKey, Level + 1);
    }

    private static string playerLevelKey = "player_level";

    public static int Level
    {
        get
        {
            // The first read saves the key with 0, so later reads and IncLevel work from a stored
            // value; e.g. a fresh install reads 0 and IncLevel then stores 1.
            if (!PlayerPrefs.HasKey(playerLevelKey))
            {
                PlayerPrefs.SetInt(playerLevelKey, 0);
            }
            return PlayerPrefs.GetInt(playerLevelKey);
        }
    }

    public static bool IsTutorialLevel
    {
        get
        {
            return Level == 0;
        }
    }
}
