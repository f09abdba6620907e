/*
 * Lets animation events fire UnityEvents chosen by index, so one animation can drive several
 * configured responses.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationTrigger : MonoBehaviour {

    public UnityEvent[] animTriggers;

    /// <summary>
    /// call this method from animation events in animations
    /// </summary>
    /// <param name="index">custom index to trigger events in cutoms animators (enemy explosion, Orotong death)</param>
    public void AnimationTriggered(int index)
    {
        // index must lie within animTriggers; the null check only skips unassigned entries.
        if (animTriggers[index] != null)
        {
            animTriggers[index].Invoke();
        }
    }

}
