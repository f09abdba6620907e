/*
 * Gives single-argument methods that set a named Animator bool to true or false, so event hooks
 * such as UnityEvents can drive animation.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorReactor : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void SetBoolTrue(string _name)
    {
        anim.SetBool(_name, true);
    }

    public void SetBoolFalse(string _name)
    {
        anim.SetBool(_name, false);
    }
}
