namespace WelbeVel.Garage
{
    /// <summary>
    /// The garage's ships.
    /// </summary>
    public class GarageMenu : ItemSelect<GaragePlayer>
    {
        /// <summary>
        /// Shows the ship just bought, so its buttons refresh.
        /// </summary>
        public void ItemPurchased(int index)
        {
            ShowItem(index);
        }
    }
}
