namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Where to source data from when accessing quest and event data.
  /// </summary>
  public enum DataSource
  {
    /// <summary>
    /// Retrieves data from the network if it is reachable, otherwise pulls from the cache.
    /// </summary>
    ReadCacheOrNetwork,

    /// <summary>
    /// Retrieves data from the network only, returning a failed result if unable to reach the
    /// network.  This is useful for cases like server events which can change
    /// at any time that you want to avoid showing stale data.
    /// </summary>
    ReadNetworkOnly,
  }
}
