/*
 * Character outfits, saved by name. Default is 0; NoBody means "no outfit".
 */
public enum CharacterSkinType
{
    Default = 0,

    DarkSauce,
    SherlockClowns,
    IamRacoon,
    Beatrix,
    PreetyBoy,
    CARL,
    Isaac,

    NoBody
}
