/// <summary>
/// Swaps the reward cell when the shop's random pick of unbought clothes returns the Default skin,
/// taken here to mean all are owned.
/// </summary>
public class DayRewardItemSwitcherSkin : DayRewardItemSwitcher
{
    public override bool CheckCondition()
    {
        return PlayerHasAllSkins();
    }

    private bool PlayerHasAllSkins()
    {
        CharacterSkinType skinType = ShopBase.instance.GetRandomClothes_NotBought();

        return skinType == CharacterSkinType.Default;
    }
}
