/*
 * Base for interactable objects: Activate plays the shared interact sound and then raises
 * OnItemActivated with the item itself; subclasses override Activate and call the base to keep
 * both.
 */
using UnityEngine;

namespace Quasatec
{
    public class ActivatedItem : MonoBehaviour 
    {
        public delegate void ActivateItemHandler(ActivatedItem item);
        public event ActivateItemHandler OnItemActivated;

    	public virtual void Activate()
        {
            MakeActivateSound();
            NotifyAboutActivating();
        }
    	
    	protected void NotifyAboutActivating ()
    	{
            if (OnItemActivated != null)
                OnItemActivated (this);
        }

        protected void MakeActivateSound ()
        {
    		SFXManager.instance.PlayInteractSFX();
        }	
    }
}
