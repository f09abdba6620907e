/*
 * Serializable set of sprites, one per body part, with left, right and paired parts as separate
 * fields so a skin can be assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class SkinParts
{
    public Sprite armLeft;
    public Sprite armRight;
    public Sprite body;
    public Sprite foot1;
    public Sprite foot2;
    public Sprite handLeft;
    public Sprite handRight;
    public Sprite head;
    public Sprite hip1;
    public Sprite hip2;
    public Sprite leg1;
    public Sprite leg2;
    public Sprite pelvis;
    public Sprite shoulderLeft;
    public Sprite shoulderRight;
    public Sprite shoulderePadLeft;
    public Sprite shoulderPadRight;
}
