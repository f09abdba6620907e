/*
 * A defeated enemy's reward chooses its content in Awake: a bullet model drawn by level, or an
 * outfit or weapon skin the shop reports as not yet bought. When there is nothing to show, the
 * reward destroys itself. Setup gives the reward a target, and from then on FixedUpdate pulls the
 * rigidbody toward it every physics step. When the reward overlaps an object tagged Player, it
 * grants its effect, plays its sound and removes itself. Life and Armor rewards will not take a
 * target and will not be consumed while the player is already full.
 */
using UnityEngine;

public class KillRewardPickUp : MonoBehaviour
{
    public KillRewardType type;
    public bool isTutorial;
    /// <summary>
    /// Bounds of the money roll in PickUp. Both ends can be rolled, because one is added to the
    /// maximum before Random.Range.
    /// </summary>
    public int minKMF, maxKMF;
    public int NK;
    /// <summary>
    /// Amounts passed to RepairLife and RepairArmor when a Life or Armor reward is consumed.
    /// </summary>
    public int lifeCount, armorCount;
    public bool fromBoss;
    public RewardBullet[] rewardBulletPrefs;
    public RewardClothes[] rewardClothesPrefs;
    public RewardWeapon[] rewardWeaponsPrefs;

    public AudioClip pickUpSFX;

    /// <summary>
    /// Stays null until Setup accepts a target. FixedUpdate and NotSetupped both read it.
    /// </summary>
    private Transform target;
    private Rigidbody rb;
    /// <summary>
    /// These are filled by the Setup*Reward methods in Awake. clothesType and weaponType are read
    /// again later, for the outfit and weapon rents in PickUp.
    /// </summary>
    private BulletType bulletType;
    private CharacterSkinType clothesType;
    private WeaponSkinType weaponType;
    /// <summary>
    /// Units moved per second while flying to the target. For example, 10 with a 0.02 s fixed step
    /// moves 0.2 units per step.
    /// </summary>
    public float speed = 10;

    private void Awake()
    {
        // The rigidbody is fetched first because the setup steps do not use it, while FixedUpdate
        // needs it from the first step. SetupReward may call Destroy, but Unity delays the removal
        // to the end of the frame, so Parenting still runs.
        rb = GetComponent<Rigidbody>();
        SetupReward();
        Parenting();
    }

    private void SetupReward()
    {
        if (type == KillRewardType.Bullet)
        {
            SetupBulletReward();
        }
        else if (type == KillRewardType.ClothesSkin)
        {
            SetupClothesReward();
        }
        else if (type == KillRewardType.WeaponSkin)
        {
            SetupWeaponReward();
        }
    }
    private void SetupBulletReward()
    {
        bulletType = GetBulletTypeByRules();
        if(isTutorial) { bulletType = BulletType.Grenade; }
        Instantiate(GetRewardBulletPrefByType(bulletType), transform);
    }
    /// <summary>
    /// The level index widens the pool of bullet types. Level 0 gives a count of 2 (Poision or
    /// Carbon), level 2 gives 4, and level 3 gives 5. From level 4 the count is set to all 7
    /// instead of 6, so Grenade becomes possible at that point. The upper bound of Random.Range is
    /// exclusive.
    /// </summary>
    private BulletType GetBulletTypeByRules()
    {
        BulletType[] bullets = new BulletType[] { BulletType.Poision, BulletType.Carbon, BulletType.Fraction, BulletType.Electric, BulletType.Fire, BulletType.Explosive, BulletType.Grenade };
        int levelFromZero = LevelConfigMan.levelFromZero;
        int randomArrayCount = levelFromZero + 2;
        if(levelFromZero >= 4) { randomArrayCount = bullets.Length; }
        return bullets[Random.Range(0, randomArrayCount)];
    }
    private RewardBullet GetRewardBulletPrefByType(BulletType type)
    {
        foreach (RewardBullet bullet in rewardBulletPrefs)
        {
            if (bullet.type.Equals(type)) { return bullet; }
        }
        Debug.LogError("Can not fine bullet reward with type: " + type);
        return null;
    }

    private void SetupClothesReward()
    {
        // Default means the shop has no unbought outfit left. In that case the reward removes
        // itself.
        CharacterSkinType skinType = ShopBase.instance.GetRandomClothes_NotBought();
        if (skinType == CharacterSkinType.Default) { Destroy(this.gameObject); return; }
        RewardClothes skinReward = FindClothesOfType(skinType);
        if (skinReward == null) { Destroy(this.gameObject); return; }
        Instantiate(skinReward, transform);
        clothesType = skinType;
    }
    private RewardClothes FindClothesOfType(CharacterSkinType clothesType)
    {
        for (int i = 0; i < rewardClothesPrefs.Length; i++)
        {
            if (rewardClothesPrefs[i].clothesType == clothesType)
                return rewardClothesPrefs[i];
        }
        return null;
    }

    private void SetupWeaponReward()
    {
        WeaponSkinType skinType = ShopBase.instance.GetRandomWeapon_NotBought();
        if (IsWeaponDefault(skinType)) { return; }
        RewardWeapon skinReward = FindWeaponOfType(skinType);
        if (RewardWeaponIsNull(skinReward)) { return; }
        Instantiate(skinReward, transform);
        weaponType = skinType;
    }
    /// <summary>
    /// Besides answering the question, this destroys the reward when the skin is the default one,
    /// so the caller only needs to return.
    /// </summary>
    private bool IsWeaponDefault(WeaponSkinType weaponSkinType)
    {
        if (weaponSkinType == WeaponSkinType.DefaultDoubleBarrel) { Destroy(this.gameObject); return true; }
        return false;
    }
    private RewardWeapon FindWeaponOfType(WeaponSkinType weaponType)
    {
        for (int i = 0; i < rewardWeaponsPrefs.Length; i++)
        {
            if (rewardWeaponsPrefs[i].weaponType == weaponType)
                return rewardWeaponsPrefs[i];
        }
        return null;
    }
    /// <summary>
    /// Destroys the reward when no prefab matches the skin type. This keeps the pickup from showing
    /// an empty object.
    /// </summary>
    private bool RewardWeaponIsNull(RewardWeapon rewardWeapon)
    {
        if (rewardWeapon == null) { Destroy(this.gameObject); return true; }
        return false;
    }

    private void SetupSkinReward()
    {
        CharacterSkinType skinType = ShopBase.instance.GetRandomClothes_NotBought();
        if(IsSkinDefault(skinType)) { return; }
        RewardClothes skinReward = FindClothesOfType(skinType);
        if(RewardClothesIsNull(skinReward)) { return; }
        Instantiate(skinReward, transform);
        clothesType = skinType;
    }
    private bool IsSkinDefault(CharacterSkinType skinType)
    {
        if(skinType == CharacterSkinType.Default) { Destroy(this.gameObject); return true; }
        return false;
    }
    private bool RewardClothesIsNull(RewardClothes skinReward)
    {
        if(skinReward == null) { Destroy(this.gameObject); return true; }
        return false;
    }

    private void Parenting()
    {
        // The reward is moved under the current room's transform only when the level config
        // reports itself initialized. Otherwise its parent is left as it was.
        if (LevelConfigMan.isInitialized)
        {
            Room room = Room.currentRoom;
            transform.SetParent(room.transform);
        }
    }
    /// <summary>
    /// Only the first accepted target is kept. A Life or Armor reward offered while the player is
    /// at maximum keeps a null target, so NotSetupped stays true and a later call can try again.
    /// </summary>
    public void Setup(Transform _target)
    {
        if (target != null) { return; }

        bool allowed = true;
        switch (type)
        {
            case KillRewardType.Life: if (Control.instance.MaximumLifes()) { allowed = false; } break;
            case KillRewardType.Armor: if (Control.MaximumArmor()) { allowed = false; } break;
        }
        if (allowed) { target = _target; }
    }
    public bool NotSetupped()
    {
        return target == null;
    }
    private void FixedUpdate()
    {
        if(target == null) { return; }
        // Once the rigidbody sits exactly on the target, the zero vector normalizes to zero and
        // the reward stops moving.
        Vector3 newDir = (target.position - rb.position).normalized;
        Vector3 newPos = rb.position + newDir * speed * Time.fixedDeltaTime;
        rb.MovePosition(newPos);
    }

    /// <summary>
    /// This fires on every physics step while the colliders overlap. Life and Armor rewards rely on
    /// that to retry until the player has room.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (!other.CompareTag("Player")) { return; }
        PickUp();
    }
    private void PickUp()
    {
        bool destroyReward = true;
        switch (type)
        {
            // Life and Armor destroy themselves only on success inside TryToPickUp*. A full player
            // therefore leaves them in place.
            case KillRewardType.Life: TryToPickUpLifes(); destroyReward = false; break;
            case KillRewardType.Armor: TryToPickUpArmor(); destroyReward = false; break;
            case KillRewardType.KMF:
                // Example: with min 3 and max 5 the roll is 3 to 5, and the money booster makes it
                // 8 to 10. The amount is added only when the Bank is initialized.
                int rewardKMF = Random.Range(minKMF, maxKMF + 1);
                if (BoosterManager.clothes_moneyBooster) { rewardKMF += 5; }
                if(ZenroTia.Bank.isInitialized)
                    ZenroTia.Bank.instance.AddMainCurrencySession(rewardKMF);
                break;
            case KillRewardType.NK: if (ZenroTia.Bank.isInitialized) ZenroTia.Bank.instance.AddSecondaryCurrencySession(NK); break;
            case KillRewardType.ClothesSkin: SkinRentManager.instance.Rent(clothesType, TimePeriodTime._12Hours); break;
            case KillRewardType.WeaponSkin: WeaponRentManager.instance.Rent(weaponType, TimePeriodTime._12Hours); break;
        }
        // Types that have no case above are simply removed, and the sound plays.
        if(destroyReward) { DestroyReward(); }
    }
    private void DestroyReward()
    {
        Destroy(this.gameObject);
        // Playing the sound after Destroy works because Unity defers destruction to the end of the
        // frame.
        if(pickUpSFX) { SFXManager.PlaySFX(pickUpSFX); }
    }
    private void TryToPickUpLifes()
    {
        if (!Control.instance.MaximumLifes()) { Control.instance.RepairLife(lifeCount); DestroyReward(); }
    }
    private void TryToPickUpArmor()
    {
        if (Control.armor < BoosterManager.GetMaxArmor()) { Control.instance.RepairArmor(armorCount); DestroyReward(); }
    }
}
