/*
 * Notes the robo trader shows. RoboTraderNotes draws from 1 up, so 0 is None and never shown.
 */
public enum RoboTraderNoteType
{
    None = 0,

    Dollars,
    Guns,
    Sale,
    Sell,
    Skins,
    Stuff
}
