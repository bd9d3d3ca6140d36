using BattleShip;
using UnityEngine;
using WelbeVel.Serialize;

namespace WelbeVel.Garage
{
    /// <summary>
    /// A ship shown in the garage.
    /// </summary>
    public class GaragePlayer : MonoBehaviour
    {
        #region Inspector
        public string ShipID;
        #endregion

        public ShipStats Stats;

        /// <summary>
        /// The ship's entry in the Database.
        /// </summary>
        public ShipData PlayerShipData
        {
            get { return Database.Instance.Tanks.Find(ship => ship.ID == ShipID); }
        }

        /// <summary>
        /// Reads the stats back from the key the ship's product writes.
        /// </summary>
        public void ShipStatsChanged()
        {
            Stats = SerializeToString.XmlDeserializeFromString<ShipStats>(SecurePlayerPrefs.GetString(ShipID + "_Stats"));
        }
    }
}
