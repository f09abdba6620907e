// The home's shop screens (UIHome): the shop with its category tabs and panels, the bullet workbench and the two purchase popups.
using Quasatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the shop popup: a category tab list and a panels container as children of the
        /// screen, then one panel per listed category, each given its item template or extra
        /// controls.
        /// </summary>
        static PopupShop PopupShopPrefab()
        {
            var screen = AdapterScreen<PopupShop>("PopupShop");
            screen.type = ScreenType.PopupShop;
            Prefab(() =>
            {
                Button(screen.transform, "ShopCloseBtn", screen.OnCloseBtnClick);
                var list = Go("Categories", screen.transform).AddComponent<PopupShop_CategoriesList>();
                list.colorDisabled = Color.gray;
                list.colorDisabledText = Color.gray;
                list.colorSelectedText = Color.white;
                list.colorUnselectedText = Color.grey;
                var panels = Go("Panels", screen.transform).AddComponent<PopupShop_CategoriesPanels>();
                // The background Image sits on the panels container itself, so it is shared by all
                // the category panels instead of each panel having its own.
                panels.backgroundImg = panels.gameObject.AddComponent<Image>();
                // Enum.GetValues returns the values sorted by their underlying number, so the tabs
                // are created in that order, one per PopupShopCategory value.
                foreach (PopupShopCategory c in System.Enum.GetValues(typeof(PopupShopCategory)))
                {
                    // Names follow the category, so Bank gives a tab "TabBank" holding a button
                    // "TabBankBtn".
                    var tab = Go("Tab" + c, list.transform).AddComponent<PopupShop_CategoriesListItem>();
                    tab.category = c;
                    // Heroes is the one category whose tab starts disabled; every other tab is
                    // enabled.
                    tab.isEnable = c != PopupShopCategory.Heroes;
                    tab.colorPanel = Color.white;
                    var b = Button(tab.transform, "Tab" + c + "Btn", tab.OnClick);
                    // Relies on the object Button returns having a child named "Label" with a
                    // Text; Transform.Find returns null otherwise, and GetComponent on null
                    // throws.
                    tab.titleText = b.transform.Find("Label").GetComponent<Text>();
                }
                // Panels are built only for the five categories named here; a new enum value would
                // get a tab from the loop above but no panel unless a call is added.
                ShopPanel<PopupShop_CategoryPanelActions>(panels.transform, PopupShopCategory.Actions).itemActionPref = ItemActionPrefab();
                ShopPanel<PopupShop_CategoryPanelBank>(panels.transform, PopupShopCategory.Bank).itemBankPref = ItemBankPrefab();
                ShopPanel<PopupShop_CategoryPanelBarrels>(panels.transform, PopupShopCategory.Barrels).itemWeaponPref = ItemWeaponPrefab();
                var gizmos = ShopPanel<PopupShop_CategoryPanelGizmos>(panels.transform, PopupShopCategory.Gizmos);
                gizmos.itemPref = ItemGizmosPrefab();
                gizmos.textTimer = Label(gizmos.transform, "GizmosTimer", "");
                // Trial and pro refresh buttons are kept as GameObjects and wired to the same
                // handler; only the pro one gets a price label.
                gizmos.refreshListBtnTrial = Button(gizmos.transform, "RefreshTrialBtn", gizmos.OnRefreshBtnClick).gameObject;
                gizmos.refreshListBtnPro = Button(gizmos.transform, "RefreshProBtn", gizmos.OnRefreshBtnClick).gameObject;
                gizmos.textPriceRefreshListBtn = Label(gizmos.refreshListBtnPro.transform, "Price", "");
                ShopPanel<PopupShop_CategoryPanelHeroes>(panels.transform, PopupShopCategory.Heroes);
            });
            return screen;
        }

        /// <summary>
        /// Builds the hierarchy Panel&lt;category&gt;/View/Viewport/Items, with items placed under
        /// Items, plus an empty-state template holding a dash.
        /// </summary>
        static T ShopPanel<T>(Transform parent, PopupShopCategory category) where T : PopupShop_CategoryPanel
        {
            var g = Go("Panel" + category, parent);
            var panel = g.AddComponent<T>();
            panel.category = category;
            var view = Go("View", g.transform);
            // Adding a RectTransform to a GameObject replaces its plain Transform, so the view
            // takes part in UI layout.
            view.AddComponent<RectTransform>();
            var viewport = Go("Viewport", view.transform);
            panel.itemsContainer = Go("Items", viewport.transform).transform;
            // Created without a parent, like the item templates below, so it stays a template
            // outside the panel.
            var empty = Go("EmptyPlain");
            empty.AddComponent<RectTransform>();
            Label(empty.transform, "Text", "—");
            // The cast only holds because a RectTransform was added to this object above; with a
            // plain Transform it would throw InvalidCastException.
            panel.emptyPlainPref = (RectTransform)empty.transform;
            return panel;
        }

        static PopupShop_ItemAction ItemActionPrefab()
        {
            // Item templates are created without a parent and handed back to be stored on their
            // panel's template field.
            var item = Go("ItemAction").AddComponent<PopupShop_ItemAction>();
            item.mainImg = item.gameObject.AddComponent<Image>();
            item.textTitle = Label(item.transform, "Title", "");
            item.textDescription = Label(item.transform, "Description", "");
            Button(item.transform, "ActionBtn", item.OnClick);
            return item;
        }

        static PopupShop_ItemBank ItemBankPrefab()
        {
            var item = Go("ItemBank").AddComponent<PopupShop_ItemBank>();
            item.textTitle = Label(item.transform, "Title", "");
            item.priceText = Label(item.transform, "Price", "");
            Button(item.transform, "BankBuyBtn", item.OnBuyBtnClick);
            return item;
        }

        static PopupShop_ItemWeapon ItemWeaponPrefab()
        {
            var item = Go("ItemWeapon").AddComponent<PopupShop_ItemWeapon>();
            item.iconImg = item.gameObject.AddComponent<Image>();
            item.textTitle = Label(item.transform, "Title", "");
            item.textDescription = Label(item.transform, "Description", "");
            item.priceText = Label(item.transform, "Price", "");
            // The money icon is a child of the price text, so it moves with the price.
            item.priceMoneyIcon = Go("MoneyIcon", item.priceText.transform).AddComponent<Image>();
            // The field takes a GameObject, so the label's object is stored rather than its Text
            // component.
            item.activatedMarkerImg = Label(item.transform, "Equipped", "EQUIPPED").gameObject;
            item.buttonEquip = Button(item.transform, "EquipBtn", item.OnBuyBtnClick).gameObject;
            // Equip and buy buttons are both kept as GameObjects and both call OnBuyBtnClick.
            item.buttenBuy = Button(item.transform, "BuyBtn", item.OnBuyBtnClick).gameObject;
            return item;
        }

        static PopupShop_ItemGizmos ItemGizmosPrefab()
        {
            var item = Go("ItemGizmos").AddComponent<PopupShop_ItemGizmos>();
            item.iconImg = item.gameObject.AddComponent<Image>();
            item.textTitle = Label(item.transform, "Title", "");
            item.priceText = Label(item.transform, "Price", "");
            Button(item.transform, "GizmosBuyBtn", item.OnBuyBtnClick);
            return item;
        }

        /// <summary>
        /// Builds the bullet upgrade popup from two parts: a bullet list with its row template, and
        /// an info panel with the rank bar, stats and action buttons; both are stored on the
        /// screen.
        /// </summary>
        static PopupBulletUpgrade PopupBulletUpgradePrefab()
        {
            var screen = AdapterScreen<PopupBulletUpgrade>("PopupBulletUpgrade");
            screen.type = ScreenType.PopupBulletUpgrade;
            Prefab(() =>
            {
                Button(screen.transform, "UpgradeCancelBtn", screen.OnCancelBtnClick);
                var list = Go("BulletList", screen.transform).AddComponent<PopupBulletUpgrade_BulletList>();
                list.itemsContainer = Go("Items", list.transform).transform;
                // Row template for the bullet list, made without a parent and kept in
                // list.itemPref.
                var item = Go("BulletItem").AddComponent<PopupBulletUpgrade_ListItem>();
                item.iconImg = Go("Icon", item.transform).AddComponent<Image>();
                item.titleField = Label(item.transform, "Title", "");
                item.canUpgradeMark = Go("CanUpgrade", item.transform);
                // The row's own Image is kept as its background, separate from the icon child.
                item.btnBackground = item.gameObject.AddComponent<Image>();
                item.selectedItemBackSprite = Assets.Sprite("item_selected");
                item.unselectedItemBackSprite = Assets.Sprite("item_unselected");
                // The row gets a Button added directly on its own object instead of a child made
                // through Button, so a click anywhere on the row calls OnBtnClick.
                item.gameObject.AddComponent<Button>().onClick.AddListener(item.OnBtnClick);
                list.itemPref = item;
                screen.bulletsList = list;

                var info = Go("BulletInfo", screen.transform).AddComponent<PopupBulletUpgrade_Info>();
                // The rank bar holds a fill image and three rank circles, one per rank.
                var bar = Go("RankBar", info.transform).AddComponent<MaskedSliderBulletRank>();
                bar.filler = Go("Fill", bar.transform).AddComponent<Image>();
                bar.circleRank1 = Go("Rank1", bar.transform);
                bar.circleRank2 = Go("Rank2", bar.transform);
                bar.circleRank3 = Go("Rank3", bar.transform);
                info.progressBar = bar;
                info.baseBackgroundImg = info.gameObject.AddComponent<Image>();
                // Three sprites in rank order, matching the three rank circles and the three rank
                // buttons below.
                info.rankBackSprites = new[] { Assets.Sprite("rank_back_1"), Assets.Sprite("rank_back_2"), Assets.Sprite("rank_back_3") };
                info.bulletBackgroundImg = Go("BulletBack", info.transform).AddComponent<Image>();
                // Also three sprites in rank order, used for the bullet's own background rather
                // than the panel's base background.
                info.bulletBackSprites = new[] { Assets.Sprite("bullet_back_1"), Assets.Sprite("bullet_back_2"), Assets.Sprite("bullet_back_3") };
                info.bulletIconImg = Go("BulletIcon", info.transform).AddComponent<Image>();
                info.damageField = Label(info.transform, "Damage", "");
                info.ammoIconImg = Go("AmmoIcon", info.transform).AddComponent<Image>();
                info.ammoCountField = Label(info.transform, "AmmoCount", "");
                info.descriptionField = Label(info.transform, "Description", "");
                Button(info.transform, "RankOneBtn", info.OnRankOneBtnClick);
                Button(info.transform, "RankTwoBtn", info.OnRankTwoBtnClick);
                Button(info.transform, "RankThreeBtn", info.OnRankThreeBtnClick);
                Button(info.transform, "UpgradeBtn", info.OnUpgradeBulletBtnClick);
                Button(info.transform, "SellAmmoBtn", info.OnSellAmmoBtnClick);
                Button(info.transform, "PlusAmmoBtn", info.OnPlusBtnClick);
                screen.bulletInfo = info;
            });
            return screen;
        }

        /// <summary>
        /// Builds the ammo purchase popup from a back button and two offer items made by
        /// PurchaseAmmoItem.
        /// </summary>
        static PopupPurchaseAmmo PopupPurchaseAmmoPrefab()
        {
            var screen = AdapterScreen<PopupPurchaseAmmo>("PopupPurchaseAmmo");
            screen.type = ScreenType.PopupPurchaseAmmo;
            Prefab(() =>
            {
                Button(screen.transform, "PurchaseAmmoBackBtn", screen.OnBackBtnClick);
                screen.item1 = PurchaseAmmoItem(screen.transform, "AmmoX2");
                screen.item2 = PurchaseAmmoItem(screen.transform, "AmmoX5");
            });
            return screen;
        }

        /// <summary>
        /// The button name is derived from the item name, so "AmmoX2" gets a button "AmmoX2Btn" and
        /// "AmmoX5" gets "AmmoX5Btn".
        /// </summary>
        static PopupPurchaseAmmo_Item PurchaseAmmoItem(Transform parent, string name)
        {
            var item = Go(name, parent).AddComponent<PopupPurchaseAmmo_Item>();
            // The icon Image is on the item object itself, not on a child.
            item.iconImg = item.gameObject.AddComponent<Image>();
            item.titleField = Label(item.transform, "Title", "");
            item.priceField = Label(item.transform, "Price", "");
            Button(item.transform, name + "Btn", item.OnClick);
            return item;
        }

        /// <summary>
        /// Builds the action purchase popup with the main image on the screen object itself, plus a
        /// price label and buy and close buttons.
        /// </summary>
        static PopupPurchaseAction PopupPurchaseActionPrefab()
        {
            var screen = AdapterScreen<PopupPurchaseAction>("PopupPurchaseAction");
            screen.type = ScreenType.PopupPurchaseAction;
            Prefab(() =>
            {
                screen.mainImg = screen.gameObject.AddComponent<Image>();
                screen.textPrice = Label(screen.transform, "Price", "");
                Button(screen.transform, "ActionBuyBtn", screen.OnBuyBtnClick);
                Button(screen.transform, "ActionCloseBtn", screen.OnCloseBtnClick);
            });
            return screen;
        }
    }
}
