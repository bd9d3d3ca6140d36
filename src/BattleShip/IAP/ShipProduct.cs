/*
 * Unlocks one ship on purchase. It writes a default stats object, marked unlocked, as XML under
 * ShipName plus "_Stats" and saves the prefs, then updates the Shop garage menu if one exists. As
 * a special offer it always reports a 50% discount.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;
using BattleShip;
using WelbeVel.Serialize;
using WelbeVel.Garage;

namespace BattleShip.IAP
{
	public class ShipProduct : DefaultProduct, ISpecialOffer
    {
        [Header("Ship")] public string ShipName;

        public string Discount
        {
            get
            {
                return "50%";
            }
        }

        protected override void ProductPurchase()
        {
            ShipStats stats = CharacterShip.CreateDefaultShipsStats(true);
            stats.Unlocked = true;
            Adunion4Unity.Instance.plusLog("Ship UnLock Name== " + ShipName + " ,XmlToString== "+ SerializeToString.XmlSerializeToString(stats));

            SecurePlayerPrefs.SetString(ShipName + "_Stats", SerializeToString.XmlSerializeToString(stats));
            ZPlayerPrefs.Save();

            GarageMenu garage = (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop");
            if (garage != null)
            {
                // FindIndex yields -1 when no listed ship has this ShipID, and the garage is then
                // left alone.
                int itemIndex = garage.Items.FindIndex(x => x.ShipID == ShipName);
                if (itemIndex != -1)
                {
                    garage.ItemPurchased(itemIndex);
                    garage.Items[itemIndex].ShipStatsChanged();
                }
            }
        }
    }
}
