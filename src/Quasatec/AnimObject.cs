/*
 * Base class for objects driven by a sibling Animator. Awake calls the virtual Initialize, which
 * caches the Animator for the protected bool and trigger helpers; ResetAllTriggers does nothing
 * unless overridden.
 */
using UnityEngine;

namespace Quasatec {
	public class AnimObject : MonoBehaviour {
		protected Animator animator { get; private set; }

		protected virtual void Awake () {
			Initialize();
		}

		/// <summary>
		/// Overrides should call base, or the helpers below act on a null animator.
		/// </summary>
		protected virtual void Initialize () {
			animator = GetComponent<Animator>();
		}

		public virtual void ResetAllTriggers () {
			// Empty
		}

		protected void SetBoolTrue (string boolName) {
			animator.SetBool(boolName, true);
		}

		protected void SetBoolFalse (string boolName) {
			animator.SetBool(boolName, false);
		}

		protected void SetTrigger (string triggerName) {
			animator.SetTrigger(triggerName);
		}
	}
}
