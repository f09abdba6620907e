/*
 * Base screen for the UI. Show activates every direct child and fires the "in" trigger. Hide only
 * fires "out" (a screen without an animator runs doneOut at once), and doneOut deactivates the
 * children. The screen's own GameObject stays active, so its scripts keep running while hidden.
 */
using UnityEngine;

public class UiScreen : MonoBehaviour {

	public Animator anim;
    public ScreenType type;

    public bool isShown { get; protected set; }

    public virtual void Hide() {

		// Children stay active and isShown stays true until doneOut runs; without an animator it runs at once.
		if(anim)
			anim.SetTrigger("out");
		else
			doneOut();
	}

    public virtual void Show()
    {
        foreach(Transform child in transform)
            child.gameObject.SetActive(true);

        // The animator is optional here, so a screen without one still shows.
        if(anim) 
			anim.SetTrigger("in");

		isShown = true;
    }

    public virtual void doneOut()
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(false);           

        // isShown turns false only here, not in Hide.
        isShown = false;
    }

    public virtual void instantClose() {
		if(anim)
			anim.SetTrigger("close");
		else
			doneOut();
	}

    public virtual void closePopUpBtnClick()
    {
        Hide();
    }
}
