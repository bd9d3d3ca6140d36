using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.IAP.Products
{
    /// <summary>
    /// A store product: bought through the billing store, credited only when the store answers paid.
    /// </summary>
    public abstract class DefaultProduct : MonoBehaviour
    {
        #region Inspector
        public string ProductId;
        /// <summary>
        /// A product that is not consumable (a ship) is owned once paid for.
        /// </summary>
        public bool Consumable = true;
        #endregion

        #region Fields
        private static readonly List<DefaultProduct> Products = new List<DefaultProduct>();
        #endregion

        public bool IsPurchased
        {
            get { return !Consumable && SecurePlayerPrefs.GetInt(ProductId + "_Purchased") == 1; }
        }

        public static DefaultProduct Find(string productId)
        {
            return Products.Find(product => product.ProductId == productId);
        }

        void OnEnable()
        {
            Products.Add(this);
        }

        void OnDisable()
        {
            Products.Remove(this);
        }

        public void Purchase()
        {
            if (!BillingStore.Buy(ProductId))
            {
                return;
            }

            if (!Consumable)
            {
                SecurePlayerPrefs.SetInt(ProductId + "_Purchased", 1);
            }
            ProductPurchase();
        }

        /// <summary>
        /// Credits what was paid for.
        /// </summary>
        protected abstract void ProductPurchase();
    }
}
