namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Provides notifications for in-app purchases that have a custom SKU.
  /// </summary>
  public interface ICustomInAppPurchaseProcessor
  {
    /// <summary>
    /// Tracks custom in-app purchases.
    /// </summary>
    /// <param name="purchase">
    /// The custom in-app purchase to track.
    /// </param>
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
  }
}
