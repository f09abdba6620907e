/*
 * Writes text to the Unity console only when isDebug is true.
 */
using UnityEngine;

public class Logger : MonoBehaviour {

	public static void Log(bool isDebug, string text){
        if(isDebug) Debug.Log(text);
	}
}
