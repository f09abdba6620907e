/*
 * Holds the shop's product lists grouped by category and answers questions about ownership and
 * random unbought items for other systems, such as kill rewards. The class is a scene singleton
 * set in Awake. For clothes, weapons and bullets, a default enum value means "none available", and
 * callers treat that value as no reward.
 */
using System.Collections.Generic;
using UnityEngine;

using Quasatec.Shop;
using ZenroTia;

public class ShopBase : MonoBehaviour
{
    public static ShopBase instance;
    public ShopCategoryContent[] shopCategoryContents;

    /// <summary>
    /// True once any ShopBase has run Awake. Awake overwrites instance, so the instance that woke
    /// last is the one that answers.
    /// </summary>
    public static bool isInitialized
    {
        get { return instance != null; }
    }

    private void Awake()
    {
        CreateSingleton();
    }
    private void CreateSingleton()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the items of the first matching entry. When no entry matches it returns an empty
    /// array, never null.
    /// </summary>
    public ShopProduct[] GetItemsOfCategory(ShopCategoryType category)
    {
        foreach (ShopCategoryContent content in shopCategoryContents)
        {
            if(content.category.Equals(category)) { return content.items; }
        }
        return new ShopProduct[] { };
    }

    public bool IsClothesPurchased(CharacterSkinType clothesType)
    {
        ShopProduct clothes = FindClothes(clothesType);
        if (clothes == null) { return false; }
        return clothes.isPurchased;
    }
    private ShopProduct FindClothes(CharacterSkinType clothesType)
    {
        foreach (ShopProduct_Clothes clothes in GetItemsOfCategory(ShopCategoryType.clothes))
        {
            if (clothes.skinType == clothesType) { return clothes; }
        }
        return null;
    }

    public CharacterSkinType GetRandomClothes_NotBought()
    {
        List<ShopProduct> _clothes = GetNotBoughtItemsFromCategory(ShopCategoryType.clothes);
        if (_clothes.Count == 0) { return CharacterSkinType.Default; }
        ShopProduct_Clothes randomClothes = GetRandomItemFromArray(_clothes.ToArray()) as ShopProduct_Clothes;
        return randomClothes.skinType;
    }

    public void BuyClothesOfType(CharacterSkinType clothesType)
    {
    }
    private List<ShopProduct> GetNotBoughtItemsFromCategory(ShopCategoryType category)
    {
        List<ShopProduct> notBought = new List<ShopProduct>();
        foreach (ShopProduct item in GetItemsOfCategory(category))
        {
            if (!item.isPurchased) { notBought.Add(item); }
        }
        return notBought;
    }
    /// <summary>
    /// The upper bound of Random.Range is exclusive, so the index is always between 0 and Length -
    /// 1. An empty array would throw, which is why callers check Count first.
    /// </summary>
    private ShopProduct GetRandomItemFromArray(ShopProduct[] items)
    {
        int randIndex = Random.Range(0, items.Length);
        return items[randIndex];
    }

    public WeaponSkinType GetRandomWeapon_NotBought()
    {
        List<ShopProduct> _weapons = GetNotBoughtItemsFromCategory(ShopCategoryType.weapons);
        // DefaultDoubleBarrel signals that no weapon is left to offer. KillRewardPickUp checks for
        // this value and destroys itself.
        if (_weapons.Count == 0) { return WeaponSkinType.DefaultDoubleBarrel; }
        // The as cast yields null if the item picked is not a weapon item.
        ShopProduct_Weapons randomWeapon = GetRandomItemFromArray(_weapons.ToArray()) as ShopProduct_Weapons;
        return randomWeapon.skinType;
    }
    public void BuyWeaponOfType(WeaponSkinType weaponType)
    {
        ShopProduct weapon = FindWeapon(weaponType);
        if (weapon == null) { return; }
        weapon.Purchase();
    }
    private ShopProduct FindWeapon(WeaponSkinType weaponType)
    {
        foreach (ShopProduct_Weapons weapon in GetItemsOfCategory(ShopCategoryType.weapons))
        {
            if (weapon.skinType == weaponType) { return weapon; }
        }
        return null;
    }

    public bool IsWeaponPurchased(WeaponSkinType weaponType)
    {
        ShopProduct weapon = FindWeapon(weaponType);
        if(weapon == null) { return false; }
        return weapon.isPurchased;
    }

    public BulletType GetRandomBullet_NotBought()
    {
        List<ShopProduct> _bullets = GetNotBoughtItemsFromCategory(ShopCategoryType.bullets);
        // Base plays the same "nothing left" role for bullets.
        if (_bullets.Count == 0) { return BulletType.Base; }
        ShopProduct_Bullet randomBullet = GetRandomItemFromArray(_bullets.ToArray()) as ShopProduct_Bullet;
        return randomBullet.type;
    }
    public bool IsBulletPurchased(BulletType bulletType)
    {
        ShopProduct bullet = FindBullet(bulletType);
        if(bullet == null) { return false; }
        return bullet.isPurchased;
    }
    private ShopProduct FindBullet(BulletType bulletType)
    {
        foreach (ShopProduct_Bullet bullet in GetItemsOfCategory(ShopCategoryType.bullets))
        {
            if (bullet.type == bulletType) { return bullet; }
        }
        return null;
    }
    public void BuyBulletOfType(BulletType bulletType)
    {
        ShopProduct bullet = FindBullet(bulletType);
        if (bullet == null) { return; }
        bullet.Purchase();
    }

    public List<ScrOb_ShopItem> GetPurchasableForMoney()
    {
        return null;
    }

    /// <summary>
    /// Runs from the Inspector context menu and clears the stored purchase flag of every product in
    /// every category.
    /// </summary>
    [ContextMenu("Reset all purchases")]
    public void Reset()
    {
        foreach(ShopCategoryContent cat in shopCategoryContents)
        {
            cat.ResetItems();
        }
        Debug.Log("Reset all shop purchases;");
    }
}
