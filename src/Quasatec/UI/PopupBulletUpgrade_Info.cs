/*
 * Detail panel for one bullet: rank backgrounds, icon, damage, a description for a chosen rank,
 * the unused ammo count and a progress bar of used ammo. UpdateInfo(bullet, rank) stores both and
 * redraws. The rank buttons, purchase completion and the upgrade and sell actions change state,
 * then call the parameterless UpdateInfo, which redraws and raises OnInfoUpdated so the bullet
 * list can refresh. Upgrading spends unused ammo while the used count is below
 * Ammo.MAX_AMMO_COUNT; selling one unused ammo pays 10 main currency.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI {
    public class PopupBulletUpgrade_Info : MonoBehaviour {
        public MaskedSliderBulletRank progressBar;

        [Space(6)]
        public Image baseBackgroundImg;
        public Sprite[] rankBackSprites;

        public Image bulletBackgroundImg;
        public Sprite[] bulletBackSprites;
        public Image bulletIconImg;

        [Space(6)]
        public Text damageField;
        public Image ammoIconImg;
        public Text ammoCountField;
        public Text descriptionField;

        Bullet currentBullet;
        int selectedRank;

        public static event UpdateInfoHandler OnInfoUpdated;

        public void UpdateInfo (Bullet bullet, int rank) {
            selectedRank = rank;
            currentBullet = bullet;

            // The base background follows the rank picked with the buttons, while the bullet
            // background and icon tint follow the bullet's own rank from GetRank.
            int infoRank = bullet.GetRank();
            UpdateBackground(rank);
            UpdateBulletBackground(infoRank);
            UpdateBulletIconColor(infoRank);
            UpdateAmmoIcon();

            Bullet.BulletProperties prop = bullet.properties;
            bulletIconImg.sprite = prop.icon;

            damageField.text = bullet.GetDamage().ToString();
            descriptionField.text = bullet.GetDescription(rank);

            Ammo ammo = bullet.GetAmmo();
            ammoCountField.text = "x" + ammo.notUsedCount.ToString();

            progressBar.SetValue(ammo.usedCount);
        }

        void UpdateBackground (int rank) {
            // A negative rank falls back to sprite 0, so rank -1 and rank 0 share index 0 and rank
            // 2 uses index 2; the array needs an entry for each rank passed in.
            int spriteIndex = Mathf.Max(rank, 0);
            baseBackgroundImg.sprite = rankBackSprites[spriteIndex];
        }

        void UpdateBulletBackground (int rank) {
            int spriteIndex = Mathf.Max(rank, 0);
            bulletBackgroundImg.sprite = bulletBackSprites[spriteIndex];
        }

        void UpdateBulletIconColor (int rank) {
            // A negative rank dims the icon with the shared transparent color, the same rule the
            // list items use.
            if (rank < 0) {
                bulletIconImg.color = Bullet.transparentIconColor;
            }
            else {
                bulletIconImg.color = Color.white;
            }
        }

        void UpdateAmmoIcon () {
            // The icon comes from the x2 ammo product, which the purchase popup also offers.
            ammoIconImg.sprite = currentBullet.GetAmmo().GetProductAmmo_x2().icon;
        }

        /// <summary>
        /// Rank buttons change only the base background and description; damage and ammo still come
        /// from the bullet.
        /// </summary>
        public void OnRankOneBtnClick () {
            selectedRank = 0;
            UpdateInfo();
        }

        public void OnRankTwoBtnClick () {
            selectedRank = 1;
            UpdateInfo();
        }

        public void OnRankThreeBtnClick () {
            selectedRank = 2;
            UpdateInfo();
        }

        void UpdateInfo () {
            if (currentBullet) {
                UpdateInfo(currentBullet, selectedRank);
            }
            else {
                // The rank, sell and upgrade handlers need a bullet set by an earlier
                // UpdateInfo(bullet, rank).
                throw new System.Exception("There is no  current bullet initialized");
            }

            NotifyAboutUpdatedInfo();
        }

        public void OnPlusBtnClick () {
            if (UIHome.isInitialized) {
                UIHome.instance.ShowPopupPurchaseAmmo(currentBullet);
            }
        }

        void OnPurchaseResult (ZenroTia.ShopProduct product, bool success) {
            UpdateInfo();
        }

        public void OnUpgradeBulletBtnClick () {
            Ammo ammo = currentBullet.GetAmmo();
            // Needs unused ammo and a used count below Ammo.MAX_AMMO_COUNT; after UseAmmo,
            // BulletManager switches to this bullet type and the panel redraws.
            if (ammo.notUsedCount > 0 && ammo.usedCount < Ammo.MAX_AMMO_COUNT) {
                ammo.UseAmmo();
                BulletManager.instance.UpdateBulletsToNew(currentBullet.type);

                UpdateInfo();
            }
        }

        void NotifyAboutUpdatedInfo () {
            if (OnInfoUpdated != null) {
                OnInfoUpdated.Invoke(currentBullet);
            }
        }

        public void OnSellAmmoBtnClick () {
            Ammo ammo = currentBullet.GetAmmo();
            if (ammo.notUsedCount > 0) {
                // Each sale pays a fixed 10 for one ammo, whatever the bullet.
                int value = 10;
                ZenroTia.Bank.instance.AddMainCurrency(value);
                ammo.Remove(1);
                UpdateInfo();

                Debug.Log("Ammo sold success");
            }
        }

        void OnEnable() {
            // While enabled, purchases from the ammo popup redraw this panel.
            PopupPurchaseAmmo_Item.OnPurchasedComplete += PopupPurchaseAmmo_Item_OnPurchasedComplete;
        }

        void PopupPurchaseAmmo_Item_OnPurchasedComplete() {
            UpdateInfo();
        }

        void OnDisable() {
            PopupPurchaseAmmo_Item.OnPurchasedComplete -= PopupPurchaseAmmo_Item_OnPurchasedComplete;
        }

        public delegate void UpdateInfoHandler (Bullet bullet);
    }
}
