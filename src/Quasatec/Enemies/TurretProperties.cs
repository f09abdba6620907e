/*
 * Timing of a turret's volleys (Turret.TurretLifeAsync): the rest before the first of three shots
 * and the pause between shots, in seconds.
 */
using System;

namespace Quasatec.Enemies
{
    [Serializable]
    public class TurretProperties
    {
        public float restDutation = 2f;
        public float timeBetweenShots = 0.5f;
    }
}
