namespace GooglePlayGames.BasicApi.Nearby
{
  /// <summary>
  /// Initialization status for the nearby connections.
  /// </summary>
  public enum InitializationStatus
  {
    /// <summary>
    /// Indicates that the configure was successful and the client can be used.
    /// </summary>
    Success = 0,

    /// <summary>
    /// Update the Google Play services app on the device to continue.
    /// </summary>
    VersionUpdateRequired = 1, /* SUC_VERSION_UPDATE_REQUIRED */

    /// <summary>
    /// Multiple calls were made to Configure.
    /// </summary>
    InternalError = 2
  }
}
