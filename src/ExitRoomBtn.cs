/*
 * Handles leaving a room: the click plays the exit sucker's in animation, then decides whether to
 * save a checkpoint. The pro version always saves. Otherwise a save popup is offered while more
 * floors remain, and on the last floor the choice is skipped as not saved. Saving stores the
 * level, the next floor or the boss marker, and the session bullets, then loads the scene after
 * the checkpoint popup finishes. The in-memory floor then advances: from the boss floor to floor 1
 * of the next level, otherwise to the next floor or the boss marker.
 */
using System;
using UnityEngine;
public class ExitRoomBtn : MonoBehaviour {

    public Sucker outSucker;

    /// <summary>
    /// -1 marks the boss floor in both the saved and the in-memory floor number.
    /// </summary>
    const int bossLevelFloorNumber = -1;

    public void click ()
    {
        outSucker.goneInEvent += onSuckerIn;
        outSucker.makeIn();
    }

    void onSuckerIn()
    {
        // Removed at once so a later sucker animation does not run this handler again.
        outSucker.goneInEvent -= onSuckerIn;

        if (GameManager.isProVersion)
        {
            onDecideToSave(true);
            return;
        }

        if (IsNotItRoomBeforeBoss())
        {
            ShowSaveCheckpointPopup();
            return;
        }

        SkipDecision();
        
    }

    private bool IsNotItRoomBeforeBoss()
    {
        return LevelConfigMan.instance.hasMoreFloors();
    }

    private void ShowSaveCheckpointPopup()
    {
        SaveProgressPopUp.inst.decisionMadeEvent += onDecideToSave;
        SaveProgressPopUp.inst.Show();
    }

    private void SkipDecision()
    {
        onDecideToSave(false);
    }

    void onDecideToSave(bool saved)
    {
        // Removing a handler that was never added does nothing, so this is harmless on the pro and
        // skip paths.
        SaveProgressPopUp.inst.decisionMadeEvent -= onDecideToSave;

        if (saved)
        {
            LevelConfigMan.instance.saveLevel(LevelConfigMan.instance.getLevel());

            // On floor 2 with more floors, floor 3 is saved; on the last floor, -1 is saved so the
            // next load starts at the boss.
            int newLevelFloor = bossLevelFloorNumber;
            if (LevelConfigMan.instance.hasMoreFloors())
            {
                newLevelFloor = LevelConfigMan.instance.getLevelFloor() + 1;
            }

            LevelConfigMan.instance.saveLevelFloor(newLevelFloor);

            SuccessfulCheckpointPopUP.inst.doneShowingEvent += loadNextLevelFloor;
            SuccessfulCheckpointPopUP.inst.Show();

            Quasatec.BulletManager.instance.SaveSession();
        }

        // Runs whether or not the player saved. Finishing the boss floor moves to floor 1 of the
        // next level, for example from level 4 to 5, saves both values and reloads the scene.
        if (LevelConfigMan.instance.getLevelFloor().Equals(bossLevelFloorNumber))
        {
            int newLevel = LevelConfigMan.instance.getLevel() + 1;
            Debug.Log("This is a boss floor. setting next level: " + newLevel);
            LevelConfigMan.instance.setLevel(newLevel);
            LevelConfigMan.instance.saveLevel(newLevel);

            LevelConfigMan.instance.setLevelFloor(1);
            LevelConfigMan.instance.saveLevelFloor(1);

            LoadingScreen.instance.LoadScene("game");
            return;
        }

        if (LevelConfigMan.instance.hasMoreFloors())
        {
            // Only the in-memory floor changes here; a saved floor number was already written
            // above.
            int newFloor = LevelConfigMan.instance.getLevelFloor() + 1;
            LevelConfigMan.instance.setLevelFloor(newFloor);
            Debug.Log("has more level floors. next one is: " + newFloor);
        }
        else
        {
            Debug.Log("no more level floors. loading the boss level");
            LevelConfigMan.instance.setLevelFloor(bossLevelFloorNumber);
        }

        // When saved, the scene load waits for the checkpoint popup's done event in
        // loadNextLevelFloor.
        if (!saved)
        {
            LoadingScreen.instance.LoadScene("game");
        }
    }

    void loadNextLevelFloor()
    {
        SuccessfulCheckpointPopUP.inst.doneShowingEvent -= loadNextLevelFloor;
        LoadingScreen.instance.LoadScene("game");
    }
}
