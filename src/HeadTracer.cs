/*
 * While active, picks the head sprite each LateUpdate from the body and pelvis local yaw. It uses
 * the look-right sprite when the body yaw is 0 and the pelvis is at 180, or when the body yaw is
 * nonzero and the pelvis is at 0. Either sprite is flipped whenever the pelvis yaw is 180. The
 * comparisons are exact floats, so only yaws of precisely 0 or 180 match.
 */
using UnityEngine;

public class HeadTracer : MonoBehaviour
{
    public Transform body;
    public Transform pelvis;
    public SpriteRenderer headSpriteRenderer;
    [Space(6)]
    public Sprite lookRightSprite;
    public Sprite lookLeftSprite;

    /// <summary>
    /// Starts false, so the head is left alone until SetActive(true) is called.
    /// </summary>
    private bool isActive { get; set; }

    private void LateUpdate()
    {
        if (!isActive)
            return;

        RotateHead();
    }

    private void RotateHead()
    {
        float bodyLook = body.localEulerAngles.y;
        float pelvisLook = pelvis.localEulerAngles.y;

        if (IsLookinRight(bodyLook, pelvisLook))
            LookRight();
        else
            LookLeft();
    }

    private bool IsLookinRight(float bodyLook, float pelvisLook)
    {
        Debug.Log("BodyLook: " + bodyLook + ",   PelvisLook: " + pelvisLook);
        if (bodyLook == 0)
            return pelvisLook == 180;
        else
            return pelvisLook == 0;
    }

    private void LookLeft()
    {
        headSpriteRenderer.sprite = lookLeftSprite;
        headSpriteRenderer.flipX = IsPelvisLookRight();
    }

    private void LookRight()
    {
        headSpriteRenderer.sprite = lookRightSprite;
        headSpriteRenderer.flipX = IsPelvisLookRight();
    }

    private bool IsPelvisLookRight()
    {
        return pelvis.localEulerAngles.y == 180;
    }

    public void SetActive(bool state)
    {
        isActive = state;
    }
}
