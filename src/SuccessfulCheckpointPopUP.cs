/*
 * Checkpoint pop-up that freezes game time while shown. When its out sequence finishes, it raises
 * doneShowingEvent and restores normal time.
 */
using System;
using UnityEngine;

public class SuccessfulCheckpointPopUP : UiScreen {

    public static SuccessfulCheckpointPopUP inst;

    public event Action doneShowingEvent;

	void Awake() {
        inst = this;
    }

    public override void Show()
    {
		base.Show();
		Time.timeScale = 0;
	}

    public override void doneOut()
    {
        // Listeners run before time is restored and before the children are deactivated, so they
        // still see Time.timeScale at 0.
        doneShowingEvent?.Invoke();
        Time.timeScale = 1;
        base.doneOut();
    }
}
