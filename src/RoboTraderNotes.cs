/*
 * Shows a note sprite over the trader and swaps it at random every 5 to 10 seconds while enabled.
 * The coroutine is started and stopped by name. SetNoteType maps enum values to sprites from the
 * serialized Notes set, and isMirrored only flips the renderer horizontally.
 */
using System.Collections;
using UnityEngine;

public class RoboTraderNotes : MonoBehaviour
{
    public RoboTraderNoteType noteType;
    public SpriteRenderer sRenderer;
    [Space(6)]
    public Notes notes;
    public bool isMirrored
    {
        set
        {
            sRenderer.flipX = value;
        }
    }

    private void OnEnable()
    {
        // Started by string, so the matching StopCoroutine in OnDisable must use the same name.
        StartCoroutine("NoteRandomSwitcherAsync");
    }

    private void OnDisable()
    {
        StopCoroutine("NoteRandomSwitcherAsync");
    }

    public void SetNoteType(RoboTraderNoteType type)
    {
        // An enum value with no case here leaves the current sprite unchanged.
        switch(type)
        {
            case RoboTraderNoteType.Dollars:
                sRenderer.sprite = notes.dollars;
                break;

            case RoboTraderNoteType.Guns:
                sRenderer.sprite = notes.guns;
                break;

            case RoboTraderNoteType.Sale:
                sRenderer.sprite = notes.sale;
                break;

            case RoboTraderNoteType.Sell:
                sRenderer.sprite = notes.sell;
                break;

            case RoboTraderNoteType.Skins:
                sRenderer.sprite = notes.skins;
                break;

            case RoboTraderNoteType.Stuff:
                sRenderer.sprite = notes.stuff;
                break;
        }
    }

    private IEnumerator NoteRandomSwitcherAsync()
    {
        float minTime = 5;
        float maxTime = 10;

        while(true)
        {
            // Counts the enum's names. Integer Random.Range then draws from 1 up to count minus 1,
            // never 0, and the result is cast straight to the enum.
            int typesCount = System.Enum.GetNames(typeof(RoboTraderNoteType)).Length;
            int randNumber = Random.Range(1, typesCount);
            SetNoteType((RoboTraderNoteType)randNumber);

            // Float Random.Range can return either end, so waits fall between 5 and 10 seconds
            // inclusive.
            float waitedTime = Random.Range(minTime, maxTime);
            yield return new WaitForSeconds(waitedTime);
        }
    }

    [System.Serializable]
    public class Notes
    {
        public Sprite dollars;
        public Sprite guns;
        public Sprite sale;
        public Sprite sell;
        public Sprite skins;
        public Sprite stuff;
    }
}
