using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// A chest of treasure items; opening it rolls, merges and grants them.
    /// </summary>
    public class TreasureChest : MonoBehaviour
    {
        #region Inspector
        public List<TreasureItem> Items = new List<TreasureItem>();
        [Header("Gold")] public int MinGold = 100;
        public int MaxGold = 500;
        #endregion

        /// <summary>
        /// Grants each reward once and returns them, items of one kind merged where they accept it.
        /// </summary>
        public List<TreasureItem> Open()
        {
            List<TreasureItem> rewards = new List<TreasureItem>();
            foreach (TreasureItem asset in Items)
            {
                TreasureItem item = (TreasureItem)asset.Clone();
                item.SetDataBasedOnChest(this);
                int fixedValue = item.GetFixedValue();
                item.AssignValue(fixedValue != -1 ? fixedValue : Random.Range(MinGold, MaxGold + 1));

                TreasureItem earlier = rewards.Find(reward => reward.GetType() == item.GetType());
                if (earlier == null || !earlier.Duplicate(item))
                {
                    rewards.Add(item);
                }
            }

            foreach (TreasureItem reward in rewards)
            {
                reward.GetTreasury();
                reward.DebugContent();
            }
            return rewards;
        }
    }
}
