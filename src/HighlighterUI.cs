/*
 * Adds a highlight image as a child on Play and removes it on Stop. Stop destroys the instance
 * created by the latest Play.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlighterUI : MonoBehaviour
{
    public Image highlighterPref;
    private Image highlighter;


    [ContextMenu("Highlight")]
    public void Play()
    {
        highlighter = Instantiate(highlighterPref, transform);
    }

    public void Stop()
    {
        Destroy(highlighter.gameObject);
    }
}
