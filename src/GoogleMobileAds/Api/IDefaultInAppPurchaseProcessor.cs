namespace GoogleMobileAds.Api
{
  using System;

  /// <summary>
  /// Provides notifications for default in-app purchases.
  /// </summary>
  public interface IDefaultInAppPurchaseProcessor
  {
    /// <summary>
    /// This method will be called when a purchase has completed.
    /// </summary>
    /// <param name="result">The in-app purchase result.</param>
    void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

    /// <summary>
    /// Reports whether the given SKU counts as a valid purchase. It has no doc comment, unlike the
    /// other members.
    /// </summary>
    bool IsValidPurchase(string sku);

    /// <summary>
    /// Gets the android public key.
    /// </summary>
    /// <description>
    /// Your game's public key from the Google Play Developer Console.
    /// </description>
    string AndroidPublicKey { get; }
  }
}
