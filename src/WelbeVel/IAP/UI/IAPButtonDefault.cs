using UnityEngine;
using WelbeVel.IAP.Products;

namespace WelbeVel.IAP.UI
{
    /// <summary>
    /// A buy button bound to one product; a product id set in the scene is bound on enable.
    /// </summary>
    public class IAPButtonDefault : MonoBehaviour
    {
        #region Inspector
        public string ProductId;
        #endregion

        public DefaultProduct IAPProduct { get; private set; }

        protected virtual void OnEnable()
        {
            if (!string.IsNullOrEmpty(ProductId))
            {
                SetProduct(ProductId);
            }
        }

        public void SetProduct(string productId)
        {
            ProductId = productId;
            IAPProduct = DefaultProduct.Find(productId);
        }

        /// <summary>
        /// A tap on the button.
        /// </summary>
        public void Purchase()
        {
            IAPProduct.Purchase();
        }
    }
}
