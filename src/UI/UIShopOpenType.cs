namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// The page UIShop shows.
    /// </summary>
    public enum UIShopOpenType
    {
        Gold,
        Car,
    }
}
