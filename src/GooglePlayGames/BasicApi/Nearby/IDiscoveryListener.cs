namespace GooglePlayGames.BasicApi.Nearby
{
  /// <summary>
  /// Interface for responding to the discovery of nodes.
  /// </summary>
  public interface IDiscoveryListener
  {
    /// <summary>
    /// Specified endpoint has been found.
    /// </summary>
    /// <param name="discoveredEndpoint">Discovered endpoint.</param>
    void OnEndpointFound(EndpointDetails discoveredEndpoint);

    /// <summary>
    /// Specified endpoint has been lost.  This is only called when an endpoint is served and
    /// ceases to be advertised.
    /// </summary>
    /// <param name="lostEndpointId">Lost endpoint identifier.</param>
    void OnEndpointLost(string lostEndpointId);
  }
}
