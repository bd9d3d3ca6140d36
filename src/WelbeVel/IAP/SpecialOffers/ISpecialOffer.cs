namespace WelbeVel.IAP.SpecialOffers
{
    /// <summary>
    /// A product sold at a discount.
    /// </summary>
    public interface ISpecialOffer
    {
        string Discount { get; }
    }
}
