namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Represents the position on the screen where the banner ad will be displayed.
  /// </summary>
  public enum AdPosition
  {
    /// <summary>
    /// The ad view is positioned at the top of the clip area.
    /// </summary>
    Top,

    /// <summary>
    /// The ad view is positioned at the bottom of the clip area.
    /// </summary>
    Bottom,

    /// <summary>
    /// The ad view is positioned at the top-left corner of the clip area.
    /// </summary>
    TopLeft,

    /// <summary>
    /// The ad view is positioned at the top-right corner of the clip area.
    /// </summary>
    TopRight,

    /// <summary>
    /// The ad view is positioned at the bottom-left corner of the clip area.
    /// </summary>
    BottomLeft,

    /// <summary>
    /// The ad view is positioned at the bottom-right corner of the clip area.
    /// </summary>
    BottomRight
  };

}  // namespace GoogleMobileAds.Api
