/*
 * Picks the boss's next state from its health and whether it was healed. For example, at 15 lives
 * in Invisible and not healed, the first three checks fall through and Shaman is returned; at 9
 * lives in Invisible, Heal is returned.
 */
using UnityEngine;


public class MegaBroFifthLevelProperties : MegaBroStateLevelProperties
{

    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
        if (!wasHealed)
        {
            if (curLifes > 20)
                return curStateType;

            // Any state other than Invisible at 20 or below returns here, so from Heal at 9 lives,
            // unhealed, the result is Invisible again.
            if (curLifes <= 20 && curStateType != MegaBroStateType.Invisible)
                return MegaBroStateType.Invisible;

            if (curLifes <= 10 && curStateType != MegaBroStateType.Heal)
                return MegaBroStateType.Heal;
        }

        // After healing, this is reached directly: any state but Heal or Shaman goes to Shaman,
        // and from Heal or Shaman, 8 lives or fewer leads to Explosive.
        if (curStateType != MegaBroStateType.Heal && curStateType != MegaBroStateType.Shaman)
            return MegaBroStateType.Shaman;

        if (curLifes <= 8 && curStateType != MegaBroStateType.Explosive)
            return MegaBroStateType.Explosive;

        return curStateType;
    }
}
