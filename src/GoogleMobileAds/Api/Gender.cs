namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Gender enum used in Ad Requests to describe the user's gender.
  /// </summary>
  public enum Gender
  {
    /// <summary>
    /// Unknown is first, so the enum's default value 0 means Unknown.
    /// </summary>
    Unknown,
    Male,
    Female
  }
} // namespace GoogleMobileAds.Api
