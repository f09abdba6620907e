/*
 * Animator wrapper for the workbench: PlayMainAnim fires the play trigger set in Initialize, and
 * ResetTriggers clears all triggers.
 */
using UnityEngine;

namespace Quasatec
{
    public class WorkbanchAnimator : AnimObject 
    {
        private string triggerPlay;

    	protected override void Initialize ()
    	{
    		base.Initialize ();
            triggerPlay = "play";
    	}

    	public void PlayMainAnim ()
    	{
            SetTrigger (triggerPlay);
    	}

        public void ResetTriggers() {
            ResetAllTriggers ();
        }
    }
}
