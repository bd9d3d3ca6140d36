/*
 * A treasure-chest reward worth a set amount of gold: AssignValue fixes the amount, Duplicate
 * merges another item's amount into it, and GetTreasury credits it to Account.HardCurrency. Name
 * and ItemName both come from the same localization key.
 */
using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
    public class GoldTreasure : TreasureItem
    {
        [SerializeField] protected Sprite _icon;
        [SerializeField, Header("Gold")] protected int _amount;
        [SerializeField] protected GameObject _cardPrefab;

        /// <summary>
        /// Default HDR card tint, which the inspector can override.
        /// </summary>
        [SerializeField, Header("Card info")] protected Vector4 _cardHDRIColor = new Vector4(3.85f, 2.24f, 1f, 3.48f);

        public override string Name
        {
            get
            {
                return I2.Loc.ScriptLocalization.Get("TreasureChest/Gold");
            }
        }
        public static string ItemName
        {
            get
            {
                return I2.Loc.ScriptLocalization.Get("TreasureChest/Gold");
            }
        }

        public override Sprite Icon
        {
            get
            {
                return _icon;
            }
        }
        public override int Amount
        {
            get
            {
                return _amount;
            }
        }
        public override Vector4 CardHDRIColor
        {
            get
            {
                return _cardHDRIColor;
            }
        }
        public override GameObject CardPrefab
        {
            get
            {
                return _cardPrefab;
            }
        }

        public override void GetTreasury()
        {
            // Each call credits the amount again.
            Account.Instance.HardCurrency += Amount;
        }
        public override int AssignValue(int gold)
        {
            // Replaces any earlier amount and hands back the same value.
            _amount = gold;

            return gold;
        }
        public override void DebugContent()
        {
            Debug.Log("Gold: " + _amount);
        }

        public override bool Duplicate(TreasureItem item)
        {
            // Adds the other item's Amount whatever its type, and always reports success.
            _amount += item.Amount;
            return true;
        }
    }
}
