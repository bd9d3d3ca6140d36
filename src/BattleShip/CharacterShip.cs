namespace BattleShip
{
    /// <summary>
    /// Ship helpers.
    /// </summary>
    public static class CharacterShip
    {
        /// <summary>
        /// Fresh stats, as a ship has them before any upgrade.
        /// </summary>
        public static ShipStats CreateDefaultShipsStats(bool unlocked)
        {
            return new ShipStats { Unlocked = unlocked };
        }
    }
}
