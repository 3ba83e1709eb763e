namespace GooglePlayGames.BasicApi.Nearby
{
  /// <summary>
  /// Listener for responding to messages from peers.
  /// </summary>
  public interface IMessageListener
  {
    /// <summary>
    /// Raised when a message has been received from a peer.
    /// </summary>
    /// <param name="remoteEndpointId">The id of the endpoint for the person who sent
    /// the message.</param>
    /// <param name="data">The message contents.</param>
    /// <param name="isReliableMessage">Whether the message was sent in a
    /// reliably delivered manner (which is more expensive and may have higher latency
    /// than unreliable messages) or not.</param>
    void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

    /// <summary>
    /// Raised when a remote participant has disconnected.
    /// </summary>
    /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
    void OnRemoteEndpointDisconnected(string remoteEndpointId);
  }
}
