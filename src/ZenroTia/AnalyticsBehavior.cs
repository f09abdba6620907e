/*
 * Contract an analytics backend implements. Analitycs decides when each milestone fires and passes
 * counts already computed, so an implementation only has to report them.
 */
namespace ZenroTia
{
    public abstract class AnalyticsBehavior    
    {
        #region abstract

        public abstract void RegisterFirstEntrance();
        public abstract void RegisterTrainingCompleteEvent();
	    public abstract void RegisterFirstExitDoor();
        public abstract void RegisterFirstBossWin();
        public abstract void RegisterBossWinCount(int bossCount);
	    public abstract void RegisterFirstShopOpened();
	    public abstract void RegisterMoneyKMF(int moneyKMF);
	    public abstract void RegisterMoneyNK(int moneyNK);
	    public abstract void RegisterSessionLength(int levelsCompleteCount);
	    public abstract void RegisterFeatureTV();

        #endregion
    }
}
