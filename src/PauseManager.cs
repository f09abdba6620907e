/*
 * Holds one static pause flag for the whole game; pause and unpause set it and then pass the new
 * value to every pausedEvent subscriber.
 */
using UnityEngine;
using System;

public class PauseManager : MonoBehaviour
{   
    static bool paused = false;

    public static event Action<bool> pausedEvent;

    public static void pause() {
        paused = true;
        if (pausedEvent != null)
            pausedEvent(true);
    }

    public static void unpause() {
        paused = false;
        if (pausedEvent != null)
            pausedEvent(false);    
        }

    public static bool IsPaused {
        get {
            return paused;
        }
    }
}
