namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Represents a purchase result.
  /// </summary>
  public interface IInAppPurchaseResult
  {
    /// <summary>
    /// Gets the product ID.
    /// </summary>
    /// <value>The product ID.</value>
    string ProductId { get; }

    /// <summary>
    /// Finishes the current in-app purchase.
    /// </summary>
    void FinishPurchase();
  }
}
