// The home's daily reward: the loader that asks the time server, the seven day packs and the popup that marks the days.
using DailyRewardNamespace;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The loader asks the stand-in time server on this machine.
        static DailyRewardLoader DailyRewardLoaderObject()
        {
            var loader = Go("DailyRewardLoader").AddComponent<DailyRewardLoader>();
            // The URL comes from Servers.TimeServer, so the loader and the time server share one
            // address.
            loader.url = Servers.TimeServer.url;
            return loader;
        }

        // Coins on days 1, 3, 5 and 7; a rent of an unbought bullet, weapon or outfit on days 2, 4 and 6 (coins when none is left).
        static ScrOb_DailyReward[] DailyRewards()
        {
            // This array's length sets both the number of packs and the number of day items in the
            // popup, seven here.
            int[] coins = { 50, 100, 150, 200, 250, 300, 500 };
            var packs = new ScrOb_DailyReward[coins.Length];
            for (int i = 0; i < coins.Length; i++)
            {
                // Assets are named DailyReward_1 to DailyReward_7 (i + 1), so day numbers start at
                // 1 where the index starts at 0.
                var p = Assets.Asset<ScrOb_DailyReward>("DailyReward_" + (i + 1));
                p.kmfReward = coins[i];
                // Every pack carries all three rent rewards. Bullet and weapon rents are 12 hours
                // and the outfit rent is 3 days, and only the include flags below decide which one
                // a day gives.
                p.bulletReward = new DailyRewardBullet { timePeriod = TimePeriodTime._12Hours };
                p.weaponReward = new DailyRewardWeapon { timePeriod = TimePeriodTime._12Hours };
                p.skinReward = new DailyRewardClothes { timePeriod = TimePeriodTime._3Days };
                p.includeBullet = i == 1;
                p.includeGunSkin = i == 3;
                p.includeCharacterSkin = i == 5;
                packs[i] = p;
            }
            return packs;
        }

        static DailyRewardPopup DailyRewardPopupPrefab()
        {
            var screen = Screen<DailyRewardPopup>("DailyRewardPopup");
            Prefab(() =>
            {
                // One controller is shared by all seven day items. The pulse state is the only
                // looping state; the other three change on their trigger.
                var day = new RuntimeAnimatorController("DayRewardItem");
                day.AddState("default", 0.2f, trigger: "default");
                day.AddState("taken", 0.2f, trigger: "taken");
                day.AddState("pulse", 1f, loop: true, trigger: "pulse");
                day.AddState("click", 0.3f, trigger: "click");

                // The coins template is made at the root, and the switchers use it as switchToPref
                // when a rent turns into coins.
                var coinsPref = Go("CoinsReward");
                Label(coinsPref.transform, "Coins", "");

                var panel = Go("Panel", screen.transform);
                Label(panel.transform, "DailyTitle", "", "ID_DAILY_REWARD");
                screen.dayRewards = DailyRewards();
                screen.dayItems = new DayRewardItem[screen.dayRewards.Length];
                for (int i = 0; i < screen.dayItems.Length; i++)
                {
                    var pack = screen.dayRewards[i];
                    var item = Go("Day" + (i + 1), panel.transform).AddComponent<DayRewardItem>();
                    item.animator = item.gameObject.AddComponent<Animator>();
                    item.animator.runtimeAnimatorController = day;
                    item.dayNumb = i + 1;
                    item.dayTitle = Label(item.transform, "DayTitle", "");
                    screen.dayItems[i] = item;
                    // Days with no rent flag (1, 3, 5 and 7) get just a coin label, for example
                    // "500" on day 7, and skip the rent setup.
                    if (!pack.includeBullet && !pack.includeGunSkin && !pack.includeCharacterSkin)
                    {
                        Label(item.transform, "Coins", pack.kmfReward.ToString());
                        continue;
                    }

                    var rent = Go("Rent", item.transform);
                    // Only the outfit day counts in days. Day 6 shows 3 with ID_DAYS, while days 2
                    // and 4 show 12 with ID_HOURS, matching the periods set in DailyRewards.
                    bool days = pack.includeCharacterSkin;
                    item.rentDurationNumb = days ? 3 : 12;
                    item.idForRent = days ? "ID_DAYS" : "ID_HOURS";
                    item.rentValue = Label(rent.transform, "RentValue", "");
                    // The flags are checked in order (bullet, then gun skin, then outfit). Since
                    // each pack sets at most one flag, each rent day gets exactly one switcher
                    // kind.
                    DayRewardItemSwitcher switcher = pack.includeBullet ? item.gameObject.AddComponent<DayRewardItemSwitcherBullet>()
                        : pack.includeGunSkin ? item.gameObject.AddComponent<DayRewardItemSwitcherWeapon>()
                        : (DayRewardItemSwitcher)item.gameObject.AddComponent<DayRewardItemSwitcherSkin>();
                    // When the switcher swaps, it destroys the Rent object and puts the coins
                    // template in the item with the pack's amount, for example "100" on day 2.
                    switcher.switchToPref = coinsPref;
                    switcher.destroyObject = rent;
                    switcher.container = item.transform;
                    switcher.textValue = pack.kmfReward.ToString();
                }
                // The close button goes to the popup's closePopUpBtnClick.
                Button(panel.transform, "DailyCloseBtn", screen.closePopUpBtnClick, "ID_OK");
            });
            return screen;
        }
    }
}
