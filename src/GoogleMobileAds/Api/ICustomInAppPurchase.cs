namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Represents a custom purchase that occurred in your application.
  /// </summary>
  public interface ICustomInAppPurchase
  {
    /// <summary>
    /// Gets the product ID.
    /// </summary>
    /// <value>The product ID.</value>
    string ProductId { get; }

    /// <summary>
    /// Sets the resolution type that occurred.
    /// </summary>
    /// <param name="resolution">The purchase resolution type.</param>
    void RecordResolution(PurchaseResolutionType resolution);
  }
}
