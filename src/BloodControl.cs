/*
 * Hit spawns a copy of pref at this object's position.
 */
using UnityEngine;

public class BloodControl : MonoBehaviour {

    public GameObject pref;

    public void Hit()
    {
        var x = Instantiate(pref);
        x.transform.position = transform.position;
    }
}
