using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP.UI;

namespace WelbeVel.IAP.SpecialOffers.UI
{
    /// <summary>
    /// A buy button for an offer that runs out: shows the time left and the product's discount.
    /// </summary>
    public class IAPButtonSpecialOffer : IAPButtonDefault
    {
        #region Inspector
        public Text TimerText;
        public Text DiscountText;
        /// <summary>
        /// Seconds the offer runs from the start of the game.
        /// </summary>
        public float OfferSeconds = 86400f;
        #endregion

        void Update()
        {
            if (DiscountText != null && IAPProduct is ISpecialOffer offer)
            {
                DiscountText.text = offer.Discount;
            }
            SetTimeText(TimeSpan.FromSeconds(Math.Max(OfferSeconds - Time.realtimeSinceStartup, 0f)).ToString(@"hh\:mm\:ss"));
        }

        protected virtual void SetTimeText(string time)
        {
            if (TimerText != null)
            {
                TimerText.text = time;
            }
        }
    }
}
