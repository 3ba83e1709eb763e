namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Provides properties that describe the possible responses to a resolution of 
  /// a purchase.
  /// </summary>
  public enum PurchaseResolutionType
  {
    /// <summary>
    /// The purchase attempt failed.
    /// </summary>
    Failure,

    /// <summary>
    /// The purchase was successful.
    /// </summary>
    Success,

    /// <summary>
    /// The purchase attempt was cancelled.
    /// </summary>
    Cancelled,

    /// <summary>
    /// The purchase product ID was invalid.
    /// </summary>
    InvalidProduct
  }
}
