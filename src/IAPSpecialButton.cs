using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.Garage;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.UI;
using WelbeVel.IAP.SpecialOffers.UI;

/// <summary>
/// Special-offer button for the selected ship, with a reward bonus badge.
/// </summary>
public class IAPSpecialButton : IAPButtonSpecialOffer
{
    public GarageMenu GarageMenu;
    public GameObject RewardModifierObject;
    public Text RewardModifier;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (GarageMenu != null)
        {
            // Hiding itself does not unsubscribe, so this drops the earlier subscription first.
            GarageMenu.OnItemChanged -= OnItemChanged;
            GarageMenu.OnItemChanged += OnItemChanged;
            OnItemChanged();
        }
    }

    /// <summary>
    /// Stays subscribed while hidden, so the button comes back for a ship that isn't owned.
    /// </summary>
    protected void OnDestroy()
    {
        if (GarageMenu != null)
        {
            GarageMenu.OnItemChanged -= OnItemChanged;
        }
    }

    protected void OnItemChanged()
    {
        if (GarageMenu.CurrentItem != null)
        {
            SetProduct(GarageMenu.CurrentItem.PlayerShipData.IAPId);

            // Multiplier is a factor; only values above 1 show a bonus.
            if(GarageMenu.CurrentItem.PlayerShipData.RewardMultiplier > 1.0f)
            {
                RewardModifierObject.SetActive(true);
                // Example: a multiplier of 1.25 gives 25, shown as "+25% REWARDS".
                float percent = (GarageMenu.CurrentItem.PlayerShipData.RewardMultiplier- 1.0f) * 100;
                RewardModifier.text = "+"+percent+"% REWARDS";
            }else{
                RewardModifierObject.SetActive(false);
            }

            // Hidden once purchased; it stays subscribed and shows again for an unowned ship.
            gameObject.SetActive(!IAPProduct.IsPurchased);
        }
    }

    protected override void SetTimeText(string time)
    {
        // Rich-text markup: smaller label, then the remaining time in red.
        if(TimerText != null)
            TimerText.text = "<size=14>" + I2.Loc.ScriptLocalization.Get("IAP Screen/Special Offer Timer Text") + "</size>" + "<color=red> " + time + "</color>";
    }
}
