namespace Quasatec
{
    public class ActivatedItemPaused : ActivatedItem
    {
        protected ActivatedItemPaused myself;

        protected virtual void Awake() {
            BaseInitialize ();
        }

        /// <summary>
        /// Base methond to initialize ActivatedItemPaused.
        /// </summary>
        private void BaseInitialize() {
            myself = GetComponent<ActivatedItemPaused> ();
            Initialize ();
        }

        /// <summary>
        /// Initialize method to override relevant logic
        /// </summary>
        protected virtual void Initialize() {
            /* override in derived class if needed */
        }

        public override void Activate() {
            base.Activate ();
            PauseManager.pause ();
        }

        public virtual void Deactivate() {
            PauseManager.unpause ();
        }
    }
}
