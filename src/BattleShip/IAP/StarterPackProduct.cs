/*
 * On purchase adds the pack's hard and soft currency through Account's setters and adds each
 * listed special power count. It then saves and raises OnChanged once more, since edits to
 * SpecialPowerAmounts do not notify.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.IAP.Products;
using System;



namespace BattleShip.IAP
{
    [Serializable]
    public class SpecialPowerItem{
        public SpecialType SpecialType;
        public int Amount;
    }

    public class StarterPackProduct : DefaultProduct
    {
        [Header("Amount")] public int HardCurrency;
        public int SoftCurrency;
        public SpecialPowerItem[] SpecialPowerItems;

        protected override void ProductPurchase()
        {
            Account.Instance.HardCurrency += HardCurrency;
            Account.Instance.SoftCurrency += SoftCurrency;

            foreach (var item in SpecialPowerItems)
            {
                // Repeated types in the array add up.
                Account.Instance.SpecialPowerAmounts[item.SpecialType] = Account.Instance.SpecialPowerAmounts[item.SpecialType] + item.Amount;
            }
            Account.Instance.Save();
            Account.Instance.AccountChanged();
        }
    }
}
