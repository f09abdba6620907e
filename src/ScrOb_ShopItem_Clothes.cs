/*
 * Shop item for character clothes. Applying it also switches the character skin to skinType, and
 * the rent state and time left come from the skin rent manager for that type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_Clothes", menuName = "ScrObjects/ShopItem_Clothes")]
public class ScrOb_ShopItem_Clothes : ScrOb_ShopItem
{
	[Header("Clothes properties:")]
	public CharacterSkinType skinType;
	public ClothesBoosterType boostType;

	public override void Apply()
	{
		base.Apply();
		SkinManager_Character.instance.Switch(skinType);
	}

    public override bool IsRented()
    {
        return SkinRentManager.instance.IsRented(skinType);
    }

    public override int GetRentTimeLeft()
    {
        return SkinRentManager.instance.GetRentTimeLeft(skinType);
    }
}
