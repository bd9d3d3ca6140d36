using System;

namespace BattleShip
{
    /// <summary>
    /// A ship's saved stats, written as XML under the ship's name + "_Stats".
    /// </summary>
    [Serializable]
    public class ShipStats
    {
        public bool Unlocked;
    }
}
