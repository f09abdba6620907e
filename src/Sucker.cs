/*
 * Wraps an animator with in and out triggers, and raises goneInEvent or goneOutEvent when doneIn
 * or doneOut is called.
 */
using UnityEngine;

public class Sucker : MonoBehaviour
{
    public Animator anim;

    public event System.Action goneInEvent;

    public event System.Action goneOutEvent;

    public void makeIn()
    {
        anim.SetTrigger("in");
    }

    public void doneIn()
    {
        if (goneInEvent != null)
            goneInEvent();
    }

    public void makeOut()
    {
        anim.SetTrigger("out");
    }

    public void doneOut()
    {
        if (goneOutEvent != null)
            goneOutEvent();
    }
}
