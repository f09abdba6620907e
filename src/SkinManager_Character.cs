/*
 * Restores the player's saved character skin on Start. The first instance becomes the static
 * singleton and reads the skin name from PlayerPrefs. It falls back to Default when the shop lists
 * that skin as neither purchased nor rented. It then copies the skin's sprites onto the body
 * renderers and applies the matching clothes booster. Switch both paints and saves a skin, so
 * every switch persists. BodyParts holds the renderers that ApplySkin fills from a SkinParts set.
 */
using UnityEngine;

/// <summary>
/// Serializable so each renderer slot, one per sprite field of SkinParts, can be assigned in the
/// Inspector.
/// </summary>
[System.Serializable]
public class BodyParts
{
    public SpriteRenderer armLeft;
    public SpriteRenderer armRight;
    public SpriteRenderer body;
    public SpriteRenderer foot1;
    public SpriteRenderer foot2;
    public SpriteRenderer handLeft;
    public SpriteRenderer handRight;
    public SpriteRenderer head;
    public SpriteRenderer hip1;
    public SpriteRenderer hip2;
    public SpriteRenderer leg1;
    public SpriteRenderer leg2;
    public SpriteRenderer pelvis;
    public SpriteRenderer shoulderLeft;
    public SpriteRenderer shoulderRight;
    public SpriteRenderer shoulderePadLeft;
    public SpriteRenderer shoulderPadRight;
}

public class SkinManager_Character : MonoBehaviour
{
    public static SkinManager_Character instance;

    public Transform container;

    //====================================================
    public Quasatec.SkinManager_Weapon weaponSkinManager;

    [Space(7)]
	public DoubleBarrel doubleBarrel;
	public HandGun handGun;

    public Control playerControl;
    //====================================================

    private string prefsKey = "CHARACTER_SKIN";

    [HideInInspector]
    public CharacterSkinType toSkin;

    public BodyParts body;

    [Space(6)]
    public SkinParts defaultSkin;
    public SkinParts darkSauce;
    public SkinParts sherlockClawns;
    public SkinParts racoon;
    public SkinParts beatrix;
    public SkinParts preeetyBoy;
    public SkinParts carl;
    public SkinParts isaac;

    private void Start()
    {
        // A later duplicate destroys only this component and keeps the already registered
        // instance.
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
        Load();
    }

    private void Save(CharacterSkinType type)
    {
        PlayerPrefs.SetString(prefsKey, type.ToString());
    }

    private void Load()
    {
        if(!PlayerPrefs.HasKey(prefsKey))
        {
            // On first run the key is seeded with Default, so the parse below always has a value
            // to read.
            PlayerPrefs.SetString(prefsKey, CharacterSkinType.Default.ToString());
        }

        string skinName = PlayerPrefs.GetString(prefsKey);
        // Enum.Parse throws if the stored string names no enum member.
        CharacterSkinType type = (CharacterSkinType)System.Enum.Parse(typeof(CharacterSkinType), skinName);

        type = CheckLegalityOfSkin(type);

        Switch(type);
        // Uses the checked type, so a skin that fell back gets Default's booster, if any.
        ApplyClothesBooster(type);
    }

    // The worn outfit's booster comes back with it, as the weapon skin's boosters do when it loads.
    private void ApplyClothesBooster(CharacterSkinType skinType)
    {
        // Casts every clothes-category product to ShopProduct_Clothes. Each product whose skinType
        // matches applies its booster, so several matches apply several times.
        foreach (Quasatec.Shop.ShopProduct_Clothes item in ZenroTia.ShopBase.instance.GetProductsOfCategory(ZenroTia.ProductCategory.Clothes))
        {
            if (item.skinType == skinType)
                BoosterManager.instance.ApplyClothesBooster(item.boostType);
        }
    }

    private CharacterSkinType CheckLegalityOfSkin(CharacterSkinType skinType) //check is this skin purchased or not
    {
        // Default always passes. When the shop is not initialized, the check is skipped and the
        // saved skin is kept as is.
        if(skinType != CharacterSkinType.Default && ZenroTia.ShopBase.isInitialized)
        {
            ZenroTia.ShopProduct[] products = ZenroTia.ShopBase.instance.GetProductsOfCategory(ZenroTia.ProductCategory.Clothes);
            Quasatec.Shop.ShopProduct_Clothes target = null;

            foreach (Quasatec.Shop.ShopProduct_Clothes item in products)
            {
                // With no break, the last matching product wins.
                if(item.skinType == skinType)
                {
                    target = item;
                }
            }

            // Uses Unity's implicit bool, so a skin with no clothes product is kept. It falls back
            // only when a product exists that is neither purchased nor rented.
            if(target)
            {
                if(!target.isPurchased && !SkinRentManager.instance.IsRented(skinType))
                {
                    skinType = CharacterSkinType.Default;
                }
            }
        }

        return skinType;
    }

    public void Switch(CharacterSkinType type)
    {
        // A value with no case here applies no sprites but is still saved.
        switch (type)
        {
            case CharacterSkinType.Default:
                ApplySkin(defaultSkin);
			break;
            case CharacterSkinType.DarkSauce:
				ApplySkin(darkSauce);
				break;
            case CharacterSkinType.SherlockClowns:
                ApplySkin(sherlockClawns);
                break;
            case CharacterSkinType.IamRacoon:
                ApplySkin(racoon);
                break;
            case CharacterSkinType.Beatrix:
                ApplySkin(beatrix);
                break;
            case CharacterSkinType.PreetyBoy:
                ApplySkin(preeetyBoy);
                break;
            case CharacterSkinType.CARL:
                ApplySkin(carl);
                break;
            case CharacterSkinType.Isaac:
                ApplySkin(isaac);
                break;
		}

        Save(type);
    }

    /// <summary>
    /// Each renderer takes the same-named sprite from parts, so a null sprite in the set blanks
    /// that renderer.
    /// </summary>
    private void ApplySkin(SkinParts parts)
    {
        body.armLeft.sprite = parts.armLeft;
        body.armRight.sprite = parts.armRight;
        body.body.sprite = parts.body;
        body.foot1.sprite = parts.foot1;
        body.foot2.sprite = parts.foot2;
        body.handLeft.sprite = parts.handLeft;
        body.handRight.sprite = parts.handRight;
        body.head.sprite = parts.head;
        body.hip1.sprite = parts.hip1;
        body.hip2.sprite = parts.hip2;
        body.leg1.sprite = parts.leg1;
        body.leg2.sprite = parts.leg2;
        body.pelvis.sprite = parts.pelvis;
        body.shoulderLeft.sprite = parts.shoulderLeft;
        body.shoulderRight.sprite = parts.shoulderRight;
        body.shoulderePadLeft.sprite = parts.shoulderePadLeft;
        body.shoulderPadRight.sprite = parts.shoulderPadRight;
    }
}
