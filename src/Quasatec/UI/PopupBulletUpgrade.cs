/*
 * Popup that lists every bullet prefab from BulletManager and shows details for the chosen one.
 * Show subscribes to the list items' static selection event and initializes lazily if Start has
 * not run yet. It then rebuilds the list, which selects the current bullet, and shows the screen.
 * Selecting a bullet redraws the info panel and switches BulletManager to that type. Hide removes
 * the subscription.
 */
using UnityEngine;

namespace Quasatec.UI {
    public class PopupBulletUpgrade : UIScreenAdapter {
        [Space(6)]
        public PopupBulletUpgrade_BulletList bulletsList;
        public PopupBulletUpgrade_Info bulletInfo;

        Bullet selectedBullet;
        Bullet[] allBullets;

        bool isInitialized { get; set; }

        void Start() {
            LateInitialize();
        }
        
        void LateInitialize () {
            allBullets = BulletManager.instance.bulletPrefs;
            if (allBullets.Length == 0) {
                // An empty prefab array is treated as a setup error.
                throw new System.Exception("There is no bullets initialized in Popup bullets upgrade");
            }
            
            isInitialized = true;
        }

        public override void Show() {
            PopupBulletUpgrade_ListItem.OnItemSelected += OnItemSelected;

            // допинициализация в случае вызова наружних скриптов
            if (!isInitialized) {
                LateInitialize();
            }
            
            // Must come after the subscription, since Setup selects the current bullet and that
            // selection is what first fills the info panel.
            bulletsList.Setup(allBullets);

            base.Show();
        }

        void OnItemSelected (PopupBulletUpgrade_ListItem item, Bullet bullet) {
            selectedBullet = bullet;
            int rank = bullet.GetRank();
            bulletInfo.UpdateInfo(bullet, rank);

            // Choosing a bullet in the list applies it immediately, not only on closing.
            BulletManager.instance.UpdateBulletsToNew(bullet.type);
        }

        public override void Hide() {
            base.Hide();

            PopupBulletUpgrade_ListItem.OnItemSelected -= OnItemSelected;
        }

        public void OnCancelBtnClick () {
            Hide();
        }
    }
}
