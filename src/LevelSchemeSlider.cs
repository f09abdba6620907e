/*
 * Slides the level scheme's block row so the current floor's block comes to where the first block
 * stood; it runs on real time, since the scheme popup pauses the game.
 */
using System.Collections;
using UnityEngine;

public class LevelSchemeSlider : MonoBehaviour
{
    public Transform content;
    public float delay = 0.3f;
    public float duration = 1f;

    private const float frameTime = 0.02f;

    private Vector3 startPosition;
    private bool startPositionSaved;
    private Coroutine moveRoutine;

    private void Awake()
    {
        // Without a content set, the slider moves the row it sits on.
        if (content == null)
            content = transform;
    }

    public void TryToMove(GameObject startBlock, GameObject targetBlock)
    {
        StopMoving();

        if (!startPositionSaved)
        {
            startPosition = content.localPosition;
            startPositionSaved = true;
        }

        // The row is reset first, so a popup shown again starts from the same place.
        content.localPosition = startPosition;

        if (startBlock != targetBlock)
            moveRoutine = StartCoroutine(MoveAsync(startBlock.transform, targetBlock.transform));
    }

    public void StopMoving()
    {
        if (moveRoutine != null)
        {
            StopCoroutine(moveRoutine);
            moveRoutine = null;
        }
    }

    private IEnumerator MoveAsync(Transform startBlock, Transform targetBlock)
    {
        // The delay also lets freshly created blocks be laid out before their places are read.
        yield return new WaitForSecondsRealtime(delay);

        Vector3 from = content.position;
        Vector3 to = from + (startBlock.position - targetBlock.position);

        WaitForSecondsRealtime frame = new WaitForSecondsRealtime(frameTime);
        for (float time = 0f; time < duration; time += frameTime)
        {
            float t = time / duration;
            content.position = Vector3.Lerp(from, to, t * t * (3f - 2f * t));
            yield return frame;
        }

        content.position = to;
        moveRoutine = null;
    }
}
