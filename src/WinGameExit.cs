/*
 * Exit on a boss floor. Its sprite starts transparent and fades in when Show is called. The first
 * Activate opens the win popup. When the popup closes, the sucker's in-animation starts, and when
 * that finishes the home scene loads and the saved level goes up by one with the floor reset to 1.
 * isUsed lets the sequence run once.
 */
using System.Collections;
using System.Collections.Generic;
using Quasatec;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinGameExit : ActivatedItem
{
    public float fadeDuration = 1f;

    public Sucker outSucker;

    private SpriteRenderer sprite;
    private Color originalColor;
    private Color transparent;

    private const int bossLevelFloorNumber = -1;

    private bool isUsed = false;

    private const string HOME_SCENE_NAME = "04_HOME";

    private void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
        originalColor = sprite.color;
        transparent = new Color(originalColor.r, originalColor.g, originalColor.b, 0);
        sprite.color = transparent;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine("ShowAsync");
    }

    private IEnumerator ShowAsync()
    {
        float timer = 0;

        // Each step adds deltaTime over fadeDuration, so the fade lasts about fadeDuration
        // seconds. A zero fadeDuration makes the step infinite, so the sprite is fully shown after
        // one frame.
        while (timer <= 1)
        {
            float deltaTime = Time.deltaTime / fadeDuration;
            timer += deltaTime;
            sprite.color = Color.Lerp(transparent, originalColor, timer);
            yield return null;
        }

        sprite.color = originalColor;
    }

    public override void Activate()
    {
        if (!isUsed)
        {
            GameplayCanvas.instance.ShowPopupWin();
            // The handler unsubscribes itself, so it runs once, whatever the close type.
            PopupWin.OnClosed += WinPopupClosed;
            isUsed = true;
        }
    }

    private void WinPopupClosed(PopupWin.ClosePopupWinType closingType)
    {
        PopupWin.OnClosed -= WinPopupClosed;

        // Subscribed before makeIn starts, and removed in OnSuckerIn, so the handler fires once.
        outSucker.goneInEvent += OnSuckerIn;
        outSucker.makeIn();
    }

    private void OnSuckerIn()
    {
        outSucker.goneInEvent -= OnSuckerIn;

        LoadingScreen.instance.LoadScene("04 HOME");
        NextLevel();
    }

    private void NextLevel()
    {
        // For example, level 3 becomes 4 with floor 1, each set in memory and then saved.
        int newLevel = LevelConfigMan.instance.getLevel() + 1;
        Debug.Log("This is a boss floor. setting next level: " + (newLevel));
        LevelConfigMan.instance.setLevel(newLevel);
        LevelConfigMan.instance.saveLevel(newLevel);
        LevelConfigMan.instance.setLevelFloor(1);
        LevelConfigMan.instance.saveLevelFloor(1);
    }

    /// <summary>
    /// Resets level and floor to 1, both in memory and saved.
    /// </summary>
    private void SetFirstLevel()
    {
        int newLevel = 1;
        LevelConfigMan.instance.setLevel(newLevel);
        LevelConfigMan.instance.saveLevel(newLevel);
        LevelConfigMan.instance.setLevelFloor(1);
        LevelConfigMan.instance.saveLevelFloor(1);
    }
}
