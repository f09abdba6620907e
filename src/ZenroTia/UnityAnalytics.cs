/*
 * Sends each milestone to Unity Analytics as a custom event. One-time milestones go out as events
 * with no parameters, and numeric ones go through RegisterCustomEvent with a single Count
 * parameter. Event names are fixed strings here, so renaming one changes the name it is reported
 * under.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace ZenroTia
{
    public class UnityAnalytics : AnalyticsBehavior
    {
        /// <summary>
        /// Wraps a single key/value pair in the dictionary that CustomEvent takes; an int value is
        /// boxed as object.
        /// </summary>
        private void RegisterCustomEvent(string eventName, string valueKey, object value)
        {
	        Analytics.CustomEvent(eventName,
		        new Dictionary<string, object>
		        {
			        {valueKey, value}
		        });
        }

        public override void RegisterFirstBossWin()
        {
	        Analytics.CustomEvent("First boss win");
        }

	    public override void RegisterFirstEntrance()
        {
	        Analytics.CustomEvent("First entrance in game");
        }

	    public override void RegisterFirstExitDoor()
        {
	        Analytics.CustomEvent("First exit door");
        }

	    public override void RegisterFirstShopOpened()
        {
	        Analytics.CustomEvent("First shop opening");
        }

	    public override void RegisterMoneyKMF(int moneyKMF)
        {
	        var eventName = "Money KMF";
	        var keyValue = "Count";
	        RegisterCustomEvent(eventName, keyValue, moneyKMF);
        }

	    public override void RegisterMoneyNK(int moneyNK)
        {
	        var eventName = "Money NK";
	        var keyValue = "Count";
	        RegisterCustomEvent(eventName, keyValue, moneyNK);
        }

	    public override void RegisterSessionLength(int levelsCompleteCount)
        {
	        var eventName = "Levels complete in session";
	        var keyValue = "Count";
	        RegisterCustomEvent(eventName, keyValue, levelsCompleteCount);
        }

	    public override void RegisterTrainingCompleteEvent()
        {
	        Analytics.CustomEvent("Training complete");
        }

	    /// <summary>
	    /// Receives the running total from Analitycs.RegisterBossWin, so each event carries the
	    /// overall count rather than a per-session one.
	    /// </summary>
	    public override void RegisterBossWinCount(int bossCount)
	    {
		    var eventName = "Boss killed";
		    var keyValue = "Count";
		    RegisterCustomEvent(eventName, keyValue, bossCount);
	    }

	    public override void RegisterFeatureTV()
	    {
	        Analytics.CustomEvent("TV used");
	    }
    }
}
