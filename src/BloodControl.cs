/*
 * Hit spawns a copy of pref at this object's position.
 */
using UnityEngine;

public class BloodControl : MonoBehaviour {

    public GameObject pref;

    public void Hit()
    {
        var blood = Instantiate(pref);
        blood.transform.position = transform.position;
    }
}
