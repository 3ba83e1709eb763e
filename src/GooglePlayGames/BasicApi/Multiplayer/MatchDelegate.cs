namespace GooglePlayGames.BasicApi.Multiplayer
{
  /// <summary>
  /// A delegate containing a match and a bool to indicate if the callback should auto launch the
  /// partner UI.
  /// </summary>
  public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
