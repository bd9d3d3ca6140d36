/*
 * Base ScriptableObject for chest rewards. It keeps an inspector-set rarity, weight, a cap from 0
 * to 1 and a color. Every other member gets a neutral default for subclasses to override: an empty
 * name, a null icon, a zero amount, Vector4.one as card color and -1 as fixed value. Clone makes a
 * shallow copy through MemberwiseClone.
 */
using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
    [System.Serializable]
    public abstract class TreasureItem : ScriptableObject, System.ICloneable
    {
        [SerializeField, Header("Treasure info")] protected int _rarity = 10;
        [SerializeField] protected int _weight = 25;
        [SerializeField, Range(0f, 1f)] protected float _cap = 1.0f;
        [SerializeField] protected Color _color = Color.white;

        public int Rarity
        {
            get
            {
                return _rarity;
            }
        }

        public virtual int Weight
        {
            get
            {
                return _weight;
            }
        }
        public virtual float Cap
        {
            get
            {
                return _cap;
            }
        }

        public virtual string Name
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Static, so it cannot be overridden: GoldTreasure declares its own, and which one runs
        /// depends on the type named in the call.
        /// </summary>
        public static string ItemName
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual Sprite Icon
        {
            get
            {
                return null;
            }
        }
        public virtual int Amount
        {
            get
            {
                return 0;
            }
        }
        public virtual string AmountText
        {
            get
            {
                return string.Empty;
            }
        }
        public virtual Color Color
        {
            get
            {
                return _color;
            }
        }
        public virtual Vector4 CardHDRIColor
        {
            get
            {
                return Vector4.one;
            }
        }
        public virtual GameObject CardPrefab
        {
            get
            {
                return null;
            }
        }
        public bool IsRandomItem
        {
            get
            {
                // Not virtual and always true, so no subclass can change it.
                return true;
            }
        }

        public virtual void GetTreasury() { }
        public virtual int AssignValue(int gold)
        {
            // The default keeps nothing and returns 0; GoldTreasure stores the value and returns
            // it.
            return 0;
        }
        public virtual void DebugContent() { }
        public virtual void SetDataBasedOnChest(TreasureChest chest) { }
        public object Clone()
        {
            // Shallow copy, so reference fields are shared with the original.
            return this.MemberwiseClone();
        }
        public virtual bool Duplicate(TreasureItem item)
        {
            // The default merge changes nothing yet returns true.
            return true;
        }
        public virtual int GetFixedValue()
        {
            // Returns -1 unless a subclass overrides it.
            return -1;
        }
    }
}
