/*
 * Keeps one persistent analytics object that forwards gameplay milestones to an AnalyticsBehavior
 * chosen by analyticsType. Awake claims the singleton and builds the behavior, and Start then
 * records the first entrance if analytics is enabled. The one-time events keep a stored flag
 * through Loader, written before the event is forwarded, so each fires once across launches until
 * those keys are deleted. The boss counter is stored as a running total. Every Register method
 * calls the behavior without a null check, so callers depend on isInitialized being true.
 */
using UnityEngine;

namespace ZenroTia
{
    public class Analitycs : MonoBehaviour
    {
        public static Analitycs instance { get; private set; }

        /// <summary>
        /// Returns false and logs an error when either the singleton or its behavior is missing.
        /// The behavior stays null whenever analyticsType has no case in InitAnalytics.
        /// </summary>
        public static bool isInitialized
        {
            get
            {
                if (instance == null || instance.analyticsBehavior == null)
                {
                    Debug.LogError("Analytics type not initialized yet");
                    return false;
                }

                return true;
            }
        }

        public AnalyticsType analyticsType;
        public bool useAnalytics;
        private AnalyticsBehavior analyticsBehavior;
        /// <summary>
        /// Counts levels completed since this object was created. It lives only in memory, so it
        /// survives scene loads but starts again at zero on each launch.
        /// </summary>
        private int levelCompletedCount;



        private const string PREF_KEY_FIRST_ENTRANCE = "FIRST_ENTRANCE";
	    private const string PREF_KEY_TRAINING_COMPLETE = "TRAINING_COMPLETE";
	    private const string PREF_KEY_DOOR_FIRSTLY = "DOOR_EXIT_FIRSTLY";
	    private const string PREF_KEY_SHOP_OPENED_FIRSTLY = "SHOP_OPENED_FIRSTLY";
	    private const string PREF_KEY_BOSS_KILLED_COUNT = "BOSS_KILLED_COUNT";

        private void Awake()
        {
            CreateSingleton();
            Initialize();
        }

        private void CreateSingleton()
        {
            // A later copy, for example from reloading the scene that holds this object, destroys
            // itself. Awake still calls Initialize on that copy, but the static instance keeps
            // pointing at the first one.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void Initialize()
        {
            InitAnalytics();
        }



        private void InitAnalytics()
        {
            // Only UNITY_ANALYTICS creates a behavior; any other value leaves analyticsBehavior
            // null and isInitialized false.
            switch (analyticsType)
            {
                case AnalyticsType.UNITY_ANALYTICS:
                    analyticsBehavior = new UnityAnalytics();
                    break;
            }
        }

        #region Register event

        private void Start()
        {
            TryToRegisterEnter();
        }

        private void TryToRegisterEnter()
        {
            // isInitialized is evaluated first, so a failed setup logs its error even when
            // useAnalytics is off.
            if (isInitialized && useAnalytics)
                RegisterFirstEntrance();
        }

	    public void RegisterFirstEntrance()
	    {
            // The flag defaults to true when absent, so a fresh install counts as a first
            // entrance. The flag is cleared before the event is sent.
            bool firstEntrance = Loader.LoadBool(PREF_KEY_FIRST_ENTRANCE, true);
            if (firstEntrance)
            {
                Loader.SetBool(PREF_KEY_FIRST_ENTRANCE, false);
                analyticsBehavior.RegisterFirstEntrance();
            }
        }

	    public void RegisterTrainingCompleteEvent()
	    {
	        bool trainingReCompleted = Loader.LoadBool(PREF_KEY_TRAINING_COMPLETE, false);
	        if (!trainingReCompleted)
	        {
	            Loader.SetBool(PREF_KEY_TRAINING_COMPLETE, true);
                analyticsBehavior.RegisterTrainingCompleteEvent();
            }   
	    }

	    public void RegisterFirstExitDoor()
	    {
	        bool doorFirstlyExited = Loader.LoadBool(PREF_KEY_DOOR_FIRSTLY, false);
	        if (!doorFirstlyExited)
	        {
	            Loader.SetBool(PREF_KEY_DOOR_FIRSTLY, true);
                analyticsBehavior.RegisterFirstExitDoor();
            }
        }

	    public void RegisterBossWin()
	    {
	        // Example: with 2 wins stored, the count becomes 3, only the count event is sent, and
	        // 3 is written back. The first-win event goes out only when the stored value was 0.
	        int bossKilledCount = Loader.LoadInteger(PREF_KEY_BOSS_KILLED_COUNT, 0);
	        bossKilledCount++;
	        if (bossKilledCount == 1)
	        {
	            analyticsBehavior.RegisterFirstBossWin();
            }
	        analyticsBehavior.RegisterBossWinCount(bossKilledCount);
	        PlayerPrefs.SetInt(PREF_KEY_BOSS_KILLED_COUNT, bossKilledCount);
        }

	    public void RegisterFirstShopOpened()
	    {
	        bool beenOpenedShopFirstly = Loader.LoadBool(PREF_KEY_SHOP_OPENED_FIRSTLY, false);
	        if (!beenOpenedShopFirstly)
	        {
	            Loader.SetBool(PREF_KEY_SHOP_OPENED_FIRSTLY, true);
                analyticsBehavior.RegisterFirstShopOpened();
            }
        }

	    public void RegisterMoneyKMF(int moneyKMF)
	    {
	        analyticsBehavior.RegisterMoneyKMF(moneyKMF);
	    }

	    public void RegisterMoneyNK(int moneyNK)
	    {
	        analyticsBehavior.RegisterMoneyNK(moneyNK);
	    }

	    public void RegisterSessionLength()
	    {
	        // Each call adds one, so the value sent is the running total for this launch; the
	        // third call, for example, sends 3.
	        levelCompletedCount++;
	        analyticsBehavior.RegisterSessionLength(levelCompletedCount);
	    }

	    public void RegisterBonusTV()
	    {
	        analyticsBehavior.RegisterFeatureTV();
	    }

		#endregion

		#region Test Methods

		[ContextMenu("Reset all analytics info")]
	    private void ResetAnalytics()
	    {
		    // Clears every stored flag and the boss counter, so the one-time events can fire
		    // again. levelCompletedCount in memory keeps its value.
		    PlayerPrefs.DeleteKey(PREF_KEY_FIRST_ENTRANCE);
		    PlayerPrefs.DeleteKey(PREF_KEY_TRAINING_COMPLETE);
		    PlayerPrefs.DeleteKey(PREF_KEY_DOOR_FIRSTLY);
		    PlayerPrefs.DeleteKey(PREF_KEY_SHOP_OPENED_FIRSTLY);
		    PlayerPrefs.DeleteKey(PREF_KEY_BOSS_KILLED_COUNT);
	    }

        #endregion

        #region CatchEvents

        public enum EventType
        {
            ACTIVATE_TV,
            ACTIVATE_DOOR,
            ACTIVATE_WORKBANCH,
            ACTIVATE_WEAPON_STAND,
            ACTIVATE_BANK,
            ACTIVATE_VENDING_MACHINE,
            KILL_ENEMY,
            SHOT,
            STAGE_CLEAR,
            DEATH,
            BUTTON_AFTER_DEATH,
            BUTTON_AFTER_WIN
        }
        public void CatchEvent(EventType type, int value)
        {
        }
        #endregion
    }
}
