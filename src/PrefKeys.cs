/*
 * Holds a constant key string for a stored flag about tutorial completion.
 */
using UnityEngine;

public class PrefKeys{

	public const string PREF_KEY_TUTORIAL_COMPLETE = "TUTOR_COMPLETE";

}
