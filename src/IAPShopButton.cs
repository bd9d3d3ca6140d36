using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.Garage;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.UI;

/// <summary>
/// Purchase button bound to the ship currently shown in the garage.
/// </summary>
public class IAPShopButton : IAPButtonDefault
{
    public GarageMenu GarageMenu;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (GarageMenu != null)
        {
            // Hiding itself does not unsubscribe, so this drops the earlier subscription first.
            GarageMenu.OnItemChanged -= OnItemChanged;
            GarageMenu.OnItemChanged += OnItemChanged;
            // Runs once on enable so the button reflects the current ship before any change event
            // arrives.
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

            // Hides itself once that ship's product is owned, so a bought ship never shows a buy
            // button.
            gameObject.SetActive(!IAPProduct.IsPurchased);
        }
    }
}
