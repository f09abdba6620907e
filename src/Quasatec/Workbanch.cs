/*
 * Workbench that shows the selected bullet's icon, opens the bullet upgrade popup on activation or
 * click, and keeps a marker visible while any bullet type has unused ammo.
 */
using UnityEngine;
using Quasatec.UI;

namespace Quasatec
{
    public class Workbanch : ActivatedItem
    {
        public SpriteRenderer icon;
        public GameObject availableAmmoMarker;

        void Awake() {
            // Static event: the handler is removed in OnDestroy so a destroyed workbench is not
            // called.
            BulletManager.OnBulletChanged += BulletManager_OnBulletChanged;
        }

        private void BulletManager_OnBulletChanged (BulletType newBullet) {
            UpdateIcon (newBullet);
        }

        private void UpdateIcon(BulletType newBulletType) {
            icon.sprite = BulletManager.instance.GetBulletPrefByType (newBulletType).GetIcon ();
        }

        public override void Activate ()
        {
            base.Activate ();
            UIHome.instance.ShowPopupBulletUpgrade();
        }

        void OnMouseDown() {
            Activate ();
        }

        void OnDestroy() {
            BulletManager.OnBulletChanged -= BulletManager_OnBulletChanged;
        }

        void Start() {
            StartCoroutine (LiveRoutine());
        }

        private System.Collections.IEnumerator LiveRoutine() {
            // One realtime wait is reused each loop, so polling every half second continues while
            // time scale is zero.
            WaitForSecondsRealtime frame = new WaitForSecondsRealtime(0.5f);

            while (true) {
                bool isAnyAvailable = BulletManager.instance.AnyAmmoAvailable ();
                availableAmmoMarker.SetActive (isAnyAvailable);
                yield return frame;
            }
        }
    }
}
