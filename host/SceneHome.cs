// The home hub ("04 HOME"): a walled room with the hub objects the player activates, the robo trader, the TV and the exit to a run.
using Quasatec;
using Quasatec.CustomInput;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public const float HomeHalfWidth = 10f, HomeHalfDepth = 7f;

        public static void Home()
        {
            Localization();
            var control = Player(Vector3.zero);
            Managers(control.gameObject);
            CameraRig(control);
            PlayerInput();
            Go("HomeInput").AddComponent<HomeInput>();

            var home = Go("Home").AddComponent<Home>();
            home.leftBottomCorner = Go("LeftBottomCorner", home.transform).transform;
            home.leftBottomCorner.position = new Vector3(-HomeHalfWidth + 4, 0, -HomeHalfDepth + 3);
            home.rightTopCorner = Go("RightTopCorner", home.transform).transform;
            home.rightTopCorner.position = new Vector3(HomeHalfWidth - 4, 0, HomeHalfDepth - 3);
            Room(home.transform, HomeHalfWidth, HomeHalfDepth);

            var weapons = Item<WeaponsStand>("WeaponsStand", new Vector3(-7, 0, 4));
            weapons.icon = Go("Icon", weapons.transform).AddComponent<SpriteRenderer>();
            Item<ClothesStand>("ClothesStand", new Vector3(-3, 0, 5));
            Item<VendingMachine>("VendingMachine", new Vector3(1, 0, 5));
            var bench = Item<Workbanch>("Workbanch", new Vector3(5, 0, 5));
            bench.icon = Go("Icon", bench.transform).AddComponent<SpriteRenderer>();
            bench.availableAmmoMarker = Go("AvailableAmmoMarker", bench.transform);
            Item<BankMachine>("BankMachine", new Vector3(8, 0, 1));
            Item<ExitPlayTrigger>("ExitPlayTrigger", new Vector3(0, 0, -6));
            var tv = Item<TV>("TV", new Vector3(-8, 0, -3));
            tv.adScreen = Go("AdScreen", tv.transform);
            tv.gameObject.AddComponent<TVTimer>();
            RoboTrader(new Vector3(4, 0, -2));

            var gameplay = Go("GameplayCanvas").AddComponent<GameplayCanvas>();
            gameplay.screenToOpenByDefault = 0;
            gameplay.screensInsts = new UiScreen[] { ScreenGamePlayPrefab(), LevelSchemePopupPrefab(), SettingsScreenPrefab(), ChooseProductPopUpPrefab(), ExitDialoguePrefab(), DailyRewardPopupPrefab() };
            DailyRewardLoaderObject();

            var ui = Go("UIHome").AddComponent<UIHome>();
            ui.popupUpdatesIndex = 0;
            ui.screensInsts = new UiScreen[] { PopupUpdateNewsPrefab(), PopupShopPrefab(), PopupBulletUpgradePrefab(), PopupPurchaseAmmoPrefab(), PopupPurchaseActionPrefab() };
        }

        // A floor and four walls around the origin (walls on the MainWall layer stop the player and bullets).
        public static void Room(Transform parent, float halfWidth, float halfDepth)
        {
            Box(parent, "Floor", new Vector3(0, -0.5f, 0), new Vector3(halfWidth * 2, 1, halfDepth * 2), 0);
            Box(parent, "WallNorth", new Vector3(0, 1, halfDepth + 0.5f), new Vector3(halfWidth * 2 + 2, 2, 1), MainWallLayer);
            Box(parent, "WallSouth", new Vector3(0, 1, -halfDepth - 0.5f), new Vector3(halfWidth * 2 + 2, 2, 1), MainWallLayer);
            Box(parent, "WallWest", new Vector3(-halfWidth - 0.5f, 1, 0), new Vector3(1, 2, halfDepth * 2), MainWallLayer);
            Box(parent, "WallEast", new Vector3(halfWidth + 0.5f, 1, 0), new Vector3(1, 2, halfDepth * 2), MainWallLayer);
        }

        public static BoxCollider Box(Transform parent, string name, Vector3 position, Vector3 size, int layer, bool trigger = false)
        {
            var g = Go(name, parent);
            g.transform.position = position;
            g.layer = layer;
            var box = g.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        // A hub object: its component, the zone that offers activation and the collider a tap hits (PlayerRadar layer).
        static T Item<T>(string name, Vector3 position) where T : ActivatedItem
        {
            var g = Go(name);
            g.transform.position = position;
            var item = g.AddComponent<T>();
            Box(g.transform, "Zone", position + Vector3.up, new Vector3(3, 2, 3), 0, true).gameObject.AddComponent<ActivatedItemTrigger>();
            Box(g.transform, "TapArea", position + Vector3.up * 0.5f, new Vector3(1.2f, 1, 1.2f), PlayerRadarLayer, true);
            return item;
        }

        static void RoboTrader(Vector3 position)
        {
            var route = Go("TraderRoute");
            foreach (var p in new[] { new Vector3(-2, 0, 0), new Vector3(0, 0, 1), new Vector3(2, 0, 0), new Vector3(0, 0, -1) })
                Go("Point", route.transform).transform.position = position + p;

            var trader = Item<Trader>("RoboTrader", position);
            var rb = trader.gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            var robo = trader.gameObject.AddComponent<RoboTrader>();
            robo.minRestDuration = 2f;
            robo.maxRestDuration = 4f;
            robo.speed = 1.5f;
            robo.routeParent = route.transform;
            robo.highlightedTrigger = trader.transform.Find("Zone").gameObject.AddComponent<HighlightedItem>();

            var visual = Go("Visual", trader.transform);
            visual.AddComponent<Animator>().runtimeAnimatorController = Assets.roboTrader;
            robo.animController = visual.AddComponent<RoboTraderAnimController>();
            robo.animController.highlightedTrigger = robo.highlightedTrigger;
            var note = Go("Note", visual.transform);
            robo.notes = note.AddComponent<RoboTraderNotes>();
            robo.notes.sRenderer = note.AddComponent<SpriteRenderer>();
            robo.notes.notes = new RoboTraderNotes.Notes
            {
                dollars = Assets.Sprite("note_dollars"), guns = Assets.Sprite("note_guns"), sale = Assets.Sprite("note_sale"),
                sell = Assets.Sprite("note_sell"), skins = Assets.Sprite("note_skins"), stuff = Assets.Sprite("note_stuff")
            };
            robo.animController.notesController = robo.notes;

            var canvas = Go("SpeechCanvas", trader.transform);
            canvas.AddComponent<Canvas>();
            var speaker = trader.gameObject.AddComponent<RoboTraderSpeaker>();
            speaker.bubleCloud = Go("Bubble", canvas.transform);
            speaker.bubleCloudTextField = Label(speaker.bubleCloud.transform, "Speech", "");
            speaker.bubleCloud.SetActive(false);
            var ai = trader.gameObject.AddComponent<RoboTraderSpeakAI>();
            ai.phrases = new[] { "ID_ROBO_PHRASE_1", "ID_ROBO_PHRASE_2", "ID_ROBO_PHRASE_3" };
        }
    }
}
