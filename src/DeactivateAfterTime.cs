/*
 * Each enable schedules Work after time seconds to deactivate or destroy the object. Disabling
 * cancels the pending call, so re-enabling restarts the countdown.
 */
using UnityEngine;

public class DeactivateAfterTime : MonoBehaviour {

    public float time;

    [Space(6)]
    public bool destroy;

    void OnEnable (){
        Invoke(nameof(Work), time);
	}

    void OnDisable(){
        CancelInvoke();
    }

    void Work(){
        if(destroy){
            Destroy(gameObject);
		}
        else{
            gameObject.SetActive(false);
        }
	}

}
