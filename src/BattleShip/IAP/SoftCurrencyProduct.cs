/*
 * On purchase adds Amount to Account.SoftCurrency, whose setter stores it and raises OnChanged.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.IAP.Products;

namespace BattleShip.IAP
{
	public class SoftCurrencyProduct : DefaultProduct
    {
        [Header("Money")] public int Amount;

        protected override void ProductPurchase()
        {
            Account.Instance.SoftCurrency += Amount;
        }
    }
}
