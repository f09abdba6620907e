/*
 * What a reward dropped by a killed enemy gives.
 */
public enum KillRewardType
{
    KMF = 0,
    NK,
    Life,
    Armor,
    Bullet,
    ClothesSkin,
    WeaponSkin
}
