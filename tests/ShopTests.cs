/*
 * Checks the home shops and the daily reward through taps and direct calls. It covers buying and
 * equipping weapons, choosing outfits, action packs, gizmo rounds and their thirty-minute
 * rotation, and the workbench's upgrades and ammo trade. It also covers the bank, the money panel,
 * the daily streak and its rent rewards, a failed time request, and rent expiry. Prefs are seeded
 * in Home's callback before boot so the game reads them on start. Results are then read from Bank,
 * the shop's products, manager singletons and prefs. The helpers find items by the text of their
 * Title child, collect every purchase answer of a category, and write rent records as JSON that
 * started some hours ago.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Quasatec;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenroTia;

namespace Game.Tests
{
    public class ShopTests
    {
        static Play Home(Action prefs = null)
        {
            // Arrives home, then closes the news popup that would otherwise cover the stands.
            var play = Play.Home(prefs);
            play.Run("tap NewsCloseBtn");
            return play;
        }

        static string Text(string name) => Engine.Find(name).GetComponent<Text>().text;

        static string[] Titles<T>() where T : Component =>
            Engine.AllComponents<T>(false).Select(c => c.transform.Find("Title").GetComponent<Text>().text).ToArray();

        // Taps the button of the shown item whose title reads title.
        static void TapItem(Play play, string title, string button)
        {
            // The item is the parent of the first active Title text that matches. A null button
            // taps the item itself, and the assert requires Tap to return true.
            var item = Engine.AllComponents<Text>(false).First(t => t.name == "Title" && t.text == title).transform.parent;
            Assert.True((button == null ? item : item.Find(button)).GetComponent<Button>().Tap());
            play.Run("wait 0.1");
        }

        static ShopProduct Product(ProductCategory category, string name) =>
            ZenroTia.ShopBase.instance.GetProductsOfCategory(category).Single(p => p.name == name);

        static List<bool> Results(ProductCategory category)
        {
            // Subscribes to every product of the category; only answers given after this call land
            // in the list, in the order they come.
            var results = new List<bool>();
            foreach (var p in ZenroTia.ShopBase.instance.GetProductsOfCategory(category))
                p.OnPurchaseResult += (_, ok) => results.Add(ok);
            return results;
        }

        /// <summary>
        /// Counts the unused rounds of the given bullet type.
        /// </summary>
        static int Ammo(BulletType type) => BulletManager.instance.GetBulletPrefByType(type).GetAmmo().notUsedCount;

        static void SetRent(string key, double hoursAgo, TimePeriodTime period) =>
            PlayerPrefs.SetString(key, JsonUtility.ToJson(new RentData { startRentTime = DateTime.Now.AddHours(-hoursAgo).ToString(), rentPeriod = period }));

        [Fact]
        public void TheWeaponsStandSellsAWeaponForCoinsAndEquipsAnOwnedOne()
        {
            var play = Home(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 1000));
            play.Run("tap WeaponsStand", "wait 0.5");

            TapItem(play, "Crone", "BuyBtn");
            // With 1000 coins the purchase leaves 700, so Crone costs 300 and is also equipped and
            // saved as WEAPON_SKIN.
            Assert.Equal(700, Bank.mainCurrency);
            Assert.True(Product(ProductCategory.Weapon, "Weapon_Crone").isPurchased);
            Assert.Equal(WeaponSkinType.Crone, SkinManager_Weapon.instance.currentWeaponSkinType);
            Assert.Equal("Crone", PlayerPrefs.GetString("WEAPON_SKIN"));
            Assert.Equal(1.25f, Boosters.magnetRangeBoost);
            play.Run("wait 0.5");
            Assert.Equal(2, Engine.AllComponents<PopupShop_ItemWeapon>(false).Count(i => i.buttonEquip.activeSelf));

            TapItem(play, "Double Barrel", "EquipBtn");
            Assert.Equal(WeaponSkinType.DefaultDoubleBarrel, SkinManager_Weapon.instance.currentWeaponSkinType);
            Assert.Equal(1f, Boosters.magnetRangeBoost);
            Assert.Equal(700, Bank.mainCurrency);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TooFewCoinsOrAnUnpaidStoreBuyNothingAndAnswerOnce()
        {
            // 100 coins are too few for Crone, and Bazooka goes to a store that answers unpaid.
            var play = Home(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 100));
            play.Run("tap WeaponsStand", "wait 0.5");
            var results = Results(ProductCategory.Weapon);

            TapItem(play, "Crone", "BuyBtn");
            TapItem(play, "Bazooka", "BuyBtn");

            // Each tap must give exactly one false answer, with no coins spent and no skin
            // changed.
            Assert.Equal(new[] { false, false }, results);
            Assert.Equal(100, Bank.mainCurrency);
            Assert.False(Product(ProductCategory.Weapon, "Weapon_Crone").isPurchased);
            Assert.False(Product(ProductCategory.Weapon, "Weapon_Bazooka").isPurchased);
            Assert.Equal(WeaponSkinType.DefaultDoubleBarrel, SkinManager_Weapon.instance.currentWeaponSkinType);
        }

        [Fact]
        public void TheClothesStandListsTheOwnedOutfitsAndAppliesTheChosenOne()
        {
            // Owning Beatrix through its SHOP_PRODUCT flag puts it next to Default in the list.
            var play = Home(() => PlayerPrefs.SetInt("SHOP_PRODUCT_Clothes_Beatrix", 1));
            play.Run("tap ClothesStand", "wait 0.5");
            Assert.Equal("Default", Text("ProductTitle"));

            // The list shows only owned outfits and wraps: Default, Beatrix, Default again; Prev
            // from Default lands on Beatrix.
            play.Run("tap NextProductBtn");
            Assert.Equal("Beatrix", Text("ProductTitle"));
            play.Run("tap NextProductBtn");
            Assert.Equal("Default", Text("ProductTitle"));

            play.Run("tap PrevProductBtn", "tap ChooseBtn", "wait 1");
            Assert.Equal("Beatrix", PlayerPrefs.GetString("CHARACTER_SKIN"));
            Assert.False(ChooseProductPopUp.instance.isShown);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheWornOutfitsBoosterComesBackOnTheNextStart()
        {
            var play = Home(() => PlayerPrefs.SetInt("SHOP_PRODUCT_Clothes_DarkSauce", 1));
            play.Run("tap ClothesStand", "wait 0.5", "tap NextProductBtn", "tap ChooseBtn", "wait 1");
            // DarkSauce's booster raises armor to 6. After the restart the saved outfit applies it
            // again.
            Assert.Equal(6, Control.armor);

            play.Restart();
            play.Run("tap StartBtn", "wait 1");
            Assert.Equal(6, Control.armor);
        }

        [Fact]
        public void TheVendingMachineSellsAnActionPackOnceAndTheRoboTraderOffersWhatIsLeft()
        {
            var play = Home(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 500));
            play.Run("tap VendingMachine", "wait 0.5");
            // With 500 coins the vending machine offers two packs.
            Assert.Equal(new[] { "Starter pack", "Heavy pack" }, Titles<PopupShop_ItemAction>());

            TapItem(play, "Starter pack", "ActionBtn");
            Assert.Equal("400", Text("Price"));
            play.Run("tap ActionBuyBtn", "wait 0.5");

            // The 400-coin starter pack leaves 100. It grants and equips both Crone and DarkSauce,
            // then drops out of the offer, and the robot trader shows the same remainder.
            Assert.Equal(100, Bank.mainCurrency);
            Assert.True(Product(ProductCategory.Weapon, "Weapon_Crone").isPurchased);
            Assert.True(Product(ProductCategory.Clothes, "Clothes_DarkSauce").isPurchased);
            Assert.Equal("Crone", PlayerPrefs.GetString("WEAPON_SKIN"));
            Assert.Equal("DarkSauce", PlayerPrefs.GetString("CHARACTER_SKIN"));
            Assert.Equal(new[] { "Heavy pack" }, Titles<PopupShop_ItemAction>());

            play.Run("tap ShopCloseBtn", "wait 0.5", "tap RoboTrader", "wait 0.5");
            Assert.Equal(new[] { "Heavy pack" }, Titles<PopupShop_ItemAction>());
        }

        [Fact]
        public void GizmosSellOneRoundForCoinsAndTheRefreshAsksForAVideoThatNeverComes()
        {
            var play = Home(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 500));
            play.Run("tap MoneyBtn", "wait 0.5", "tap TabGizmosBtn", "wait 0.5");
            var items = Engine.AllComponents<PopupShop_ItemGizmos>(false);
            // The offer holds two or three rounds, all priced in coins.
            Assert.InRange(items.Count, 2, 3);
            Assert.All(items, i => Assert.Equal(PaymentType.KnownPrice, i.GetProduct().paymentType));

            var bought = items[0].GetProduct().bulletType;
            int ammo = Ammo(bought);
            play.Run("tap GizmosBuyBtn", "wait 0.1");
            // Buying the first round costs 120 (500 to 380) and adds one to its ammo. The round
            // leaves both the shown offer and the saved lastBulletsList.
            Assert.Equal(380, Bank.mainCurrency);
            Assert.Equal(ammo + 1, Ammo(bought));
            Assert.Equal(items.Count - 1, Engine.AllComponents<PopupShop_ItemGizmos>(false).Count);
            Assert.DoesNotContain(bought, JsonUtility.FromJson<PopupShopGizmosData>(PlayerPrefs.GetString("GIZMOS_TIMER_INFO")).lastBulletsList);

            // The refresh asks for a video that does not arrive, so the offer keeps its size and
            // no paid refresh button shows.
            play.Run("tap RefreshTrialBtn", "wait 0.5");
            Assert.Equal(items.Count - 1, Engine.AllComponents<PopupShop_ItemGizmos>(false).Count);
            Assert.Null(Engine.Find("RefreshProBtn"));
        }

        [Fact]
        public void GizmosOfferTheOneKnownPriceRoundThatTheShopHas()
        {
            var play = Home();
            var shop = ZenroTia.ShopBase.instance;
            // Cuts the ammo category down to its first product, so the offer can hold only that
            // round.
            shop.productLists = shop.productLists.Select(l => l.category != ProductCategory.Ammo ? l : new ProductList { category = l.category, products = l.products.Take(1).ToArray() }).ToArray();
            play.Run("tap MoneyBtn", "wait 0.5", "tap TabGizmosBtn", "wait 0.5");

            Assert.Single(Engine.AllComponents<PopupShop_ItemGizmos>(false));
            Assert.Empty(Engine.exceptions);
        }

        [Theory]
        [InlineData(10, 1, 1, 1200)]
        [InlineData(31, 2, 3, 1740)]
        public void GizmosKeepTheirOffersForThirtyMinutesThenRotate(int minutesAgo, int min, int max, int secondsLeft)
        {
            // At 10 minutes ago the saved one-entry list still holds, with 20 minutes (1200 s)
            // left. At 31 minutes ago the offer rotates, and the next rotation falls 60 minutes
            // after the saved time: 29 minutes, or 1740 s.
            string saved = DateTime.Now.AddMinutes(-minutesAgo).ToString();
            var play = Home(() => PlayerPrefs.SetString("GIZMOS_TIMER_INFO", "{\"lastRefreshTime\":\"" + saved + "\",\"lastBulletsList\":[1]}"));
            play.Run("tap MoneyBtn", "wait 0.5", "tap TabGizmosBtn", "wait 0.5");

            Assert.InRange(Engine.AllComponents<PopupShop_ItemGizmos>(false).Count, min, max);
            var timer = Text("GizmosTimer").Split(':');
            // The timer reads minutes:seconds; five seconds of slack cover the time spent booting.
            Assert.InRange(int.Parse(timer[0]) * 60 + int.Parse(timer[1]), secondsLeft - 5, secondsLeft);
        }

        [Fact]
        public void TheWorkbenchUpgradesWithUnusedAmmoSellsOneForTenCoinsAndBuysMore()
        {
            // Starts with 500 coins and 7 unused electric rounds.
            var play = Home(() => { PlayerPrefs.SetInt("MAIN_CURRENCY", 500); PlayerPrefs.SetInt("AMMO_BULLET_ELECTRIC", 7); });
            play.Run("tap Workbanch", "wait 0.5");
            TapItem(play, "Electric bullet", null);
            Assert.Equal("x7", Text("AmmoCount"));
            Assert.Equal("Base", PlayerPrefs.GetString("BULLET_TYPE"));

            // Five upgrade taps spend five rounds (7 to 2), bring the rank to 0 and select
            // Electric as the bullet type.
            play.Run("tap UpgradeBtn", "tap UpgradeBtn", "tap UpgradeBtn", "tap UpgradeBtn", "tap UpgradeBtn");
            Assert.Equal(0, BulletManager.instance.GetBulletPrefByType(BulletType.Electric).GetRank());
            Assert.Equal("Electric", PlayerPrefs.GetString("BULLET_TYPE"));
            Assert.Equal("x2", Text("AmmoCount"));

            // Selling one round pays 10: 500 to 510, x2 to x1.
            play.Run("tap SellAmmoBtn");
            Assert.Equal(510, Bank.mainCurrency);
            Assert.Equal("x1", Text("AmmoCount"));

            // The x2 purchase costs 200 (510 to 310), adds two rounds (x1 to x3) and closes the
            // purchase popup.
            play.Run("tap PlusAmmoBtn", "wait 0.5", "tap AmmoX2Btn", "wait 0.5");
            Assert.Equal(310, Bank.mainCurrency);
            Assert.Equal("x3", Text("AmmoCount"));
            Assert.Null(Engine.Find("PopupPurchaseAmmo(Clone)"));

            // Tapping the base bullet switches the saved type back.
            TapItem(play, "Base bullet", null);
            Assert.Equal("Base", PlayerPrefs.GetString("BULLET_TYPE"));
        }

        // The list repeats its item's name: the host's tap picks the N-th.
        [Fact]
        public void TheWorkbenchDescribesTheAbilityOfEachRankInTheChosenLanguage()
        {
            var play = Home();
            // The index after the name selects which of the same-named items the tap hits.
            play.Run("tap Workbanch", "wait 0.5", "tap BulletItem(Clone) 3", "tap RankTwoBtn");
            Assert.Equal("Splits into 4 shards at close range.", Text("Description"));
            play.Run("tap BulletItem(Clone) 4", "tap RankThreeBtn");
            Assert.Equal("25% chance of x5 damage.", Text("Description"));

            play.Restart(() => PlayerPrefs.SetString("LANGUAGE", "Russian"));
            // Restarts over the same prefs file in Russian; the description must switch language
            // too.
            play.Run("tap StartBtn", "wait 1", "tap NewsCloseBtn", "tap Workbanch", "wait 0.5", "tap BulletItem(Clone) 2", "tap RankTwoBtn");
            Assert.Equal("Обрушивает молнию на поражённого врага.", Text("Description"));
        }

        [Fact]
        public void TheBankMachineAndTheMoneyButtonOpenTheBankWhoseStoreAnswersUnpaid()
        {
            var play = Home(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 100));
            play.Run("tap BankMachine", "wait 0.5");
            // The bank machine lists two packs, 1000 and 5000.
            Assert.Equal(new[] { "1000", "5000" }, Titles<PopupShop_ItemBank>());
            var results = Results(ProductCategory.Currency);

            play.Run("tap BankBuyBtn", "wait 0.5");
            // The store answers false once and the coins stay at 100.
            Assert.Equal(new[] { false }, results);
            Assert.Equal(100, Bank.mainCurrency);

            play.Run("tap ShopCloseBtn", "wait 0.5", "tap MoneyBtn", "wait 0.5");
            // MoneyBtn opens the same bank with both packs.
            Assert.Equal(2, Engine.AllComponents<PopupShop_ItemBank>(false).Count);
        }

        [Fact]
        public void TheMoneyPanelShowsMainAndSessionCoinsAndFollowsEachChange()
        {
            var play = Home(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 100));
            // 30 session coins on top of 100 show as 130, so the panel adds both amounts.
            Bank.instance.AddMainCurrencySession(30);
            play.Run("wait 0.3");
            Assert.Equal("130", Text("Coins"));

            // After conversion the total is 130; spending 50 leaves 80.
            Bank.instance.ConvertSessionCurrencyToPermanent();
            Bank.instance.SpendMainCurrency(50);
            play.Run("wait 0.3");
            Assert.Equal("80", Text("Coins"));
        }

        [Fact]
        public void TheFirstArrivalGivesDayOneThenTheCloseButtonHidesThePopup()
        {
            // With no saved date the arrival counts as day one: 50 coins, day 1 and today's date
            // are saved.
            var play = Home(() => PlayerPrefs.DeleteKey("DAILY_DATE"));

            Assert.True(DailyRewardPopup.instance.isShown);
            Assert.Equal(50, Bank.mainCurrency);
            Assert.Equal(1, PlayerPrefs.GetInt("DAILY_DAY_NUMB"));
            Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("DAILY_DATE")));
            Assert.Equal("Day 2", Engine.Find("Day2").transform.Find("DayTitle").GetComponent<Text>().text);

            play.Run("tap DailyCloseBtn", "wait 1");
            Assert.False(DailyRewardPopup.instance.isShown);
        }

        [Theory]
        [InlineData(0, 3, false, 3)]
        [InlineData(1, 3, true, 4)]
        [InlineData(3, 3, true, 1)]
        [InlineData(1, 7, true, 1)]
        public void TheStreakGoesOnNextDayRestartsAfterAGapWrapsAfterSevenAndRefusesTheSameDay(int daysAgo, int day, bool shown, int newDay)
        {
            Home(() => { PlayerPrefs.SetString("DAILY_DATE", DateTime.Today.AddDays(-daysAgo).ToString()); PlayerPrefs.SetInt("DAILY_DAY_NUMB", day); });

            Assert.Equal(shown, DailyRewardPopup.instance.isShown);
            Assert.Equal(newDay, PlayerPrefs.GetInt("DAILY_DAY_NUMB"));
            // Every case leaves today's date saved.
            Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("DAILY_DATE")));
        }

        [Fact]
        public void TheNextDayPaysOnceThoughAnEarlierHomesPopupWasRefused()
        {
            // This arrival is on a date already marked today, so it pays nothing. Setting
            // yesterday and reloading home must then pay the 50 coins once.
            var play = Home();
            PlayerPrefs.SetString("DAILY_DATE", DateTime.Today.AddDays(-1).ToString());
            LoadingScreen.instance.LoadScene("04 HOME");
            play.Run("wait 1");

            Assert.True(DailyRewardPopup.instance.isShown);
            Assert.Equal(50, Bank.mainCurrency);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void RentDaysRentAnUnboughtItemAndPayCoinsWhenNoneIsLeft()
        {
            // Builds a callback that saves yesterday with the given day number, so the arrival
            // rewards the following day. Each Home call starts a new prefs file, so the steps
            // share nothing.
            Action nextDay(int day) => () => { PlayerPrefs.SetString("DAILY_DATE", DateTime.Today.AddDays(-1).ToString()); PlayerPrefs.SetInt("DAILY_DAY_NUMB", day); };

            var play = Home(nextDay(1));
            // The day 2 reward rents a bullet other than Base, selects it and pays no coins.
            var bullet = (BulletType)Enum.Parse(typeof(BulletType), PlayerPrefs.GetString("BULLET_TYPE"));
            Assert.NotEqual(BulletType.Base, bullet);
            Assert.True(BulletRentManager.instance.IsRented(bullet));
            Assert.Equal(0, Bank.mainCurrency);

            play = Home(nextDay(3));
            play.Run("wait 1");
            var weapon = SkinManager_Weapon.instance.currentWeaponSkinType;
            Assert.NotEqual(WeaponSkinType.DefaultDoubleBarrel, weapon);
            // The day 4 reward rents a weapon for 12 hours (43200 s); ten seconds of slack cover
            // the boot.
            Assert.InRange(WeaponRentManager.instance.GetRentTimeLeft(weapon), 43190, 43200);

            play = Home(() =>
            {
                nextDay(5)();
                foreach (var s in new[] { "DarkSauce", "SherlockClowns", "IamRacoon", "Beatrix", "PreetyBoy", "CARL", "Isaac" })
                    PlayerPrefs.SetInt("SHOP_PRODUCT_Clothes_" + s, 1);
            });
            // With all seven outfits owned, day 6 pays 300 coins, and its tile shows that amount.
            Assert.Equal(300, Bank.mainCurrency);
            Assert.Equal("300", Engine.Find("Day6").transform.Find("CoinsReward(Clone)").GetComponentInChildren<Text>().text);

            // A bullet is owned once its rank is reached.
            play = Home(() =>
            {
                nextDay(1)();
                foreach (var b in new[] { "ELECTRIC", "FRACTION", "CARBON" }) PlayerPrefs.SetInt("AMMO_BULLET_" + b + "_USED", 5);
            });
            // With those three bullets used up to their rank, day 2 pays 100 coins and rents none
            // of them.
            Assert.Equal(100, Bank.mainCurrency);
            Assert.DoesNotContain(new[] { BulletType.Electric, BulletType.Fraction, BulletType.Carbon }, BulletRentManager.instance.IsRented);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void WithTheTimeServerDownTheFailureIsReportedAfterTheWait()
        {
            var play = Home();
            // Port 0 gets a free loopback port; the listener stops before the request, so nothing
            // answers there.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            DailyRewardLoader.instance.url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/GetTime.php";
            port.Stop();
            var results = new List<DailyRewardResultArgs>();
            DailyRewardLoader.TimeReceived record = e => results.Add(e);
            DailyRewardLoader.OnTimeReceived += record;
            try
            {
                DailyRewardLoader.instance.GetTime();
                // At 4 seconds nothing has been reported; by 6 seconds exactly one failed result
                // must be.
                play.Run("wait 4");
                Assert.Empty(results);
                play.Run("wait 2");
            }
            finally { DailyRewardLoader.OnTimeReceived -= record; }

            Assert.False(Assert.Single(results).success);
            Assert.False(DailyRewardPopup.instance.isShown);
        }

        [Fact]
        public void RentedItemsStayWhileTheirPeriodRunsAndAreTakenBackAfter()
        {
            // Seeds three rents. The weapon and bullet started 13 hours ago on 12-hour periods and
            // have ended. The outfit started 60 hours ago on a 3-day (72-hour) period and still
            // runs.
            var play = Home(() =>
            {
                PlayerPrefs.SetString("WEAPON_SKIN", "Crone");
                SetRent("RENT_WEAPON_Crone", 13, TimePeriodTime._12Hours);
                PlayerPrefs.SetString("BULLET_TYPE", "Electric");
                SetRent("RENT_BULLET_Electric", 13, TimePeriodTime._12Hours);
                PlayerPrefs.SetString("CHARACTER_SKIN", "Beatrix");
                SetRent("RENT_SKIN_Beatrix", 60, TimePeriodTime._3Days);
            });
            play.Run("wait 1");

            // The ended rents fall back to the default weapon and the Base bullet, and the
            // weapon's rent record is removed from prefs.
            Assert.Equal(WeaponSkinType.DefaultDoubleBarrel, SkinManager_Weapon.instance.currentWeaponSkinType);
            Assert.Equal("Base", PlayerPrefs.GetString("BULLET_TYPE"));
            Assert.False(PlayerPrefs.HasKey("RENT_WEAPON_Crone"));
            // The running outfit rent stays worn and rented.
            Assert.Equal("Beatrix", PlayerPrefs.GetString("CHARACTER_SKIN"));
            Assert.True(SkinRentManager.instance.IsRented(CharacterSkinType.Beatrix));
        }
    }
}
