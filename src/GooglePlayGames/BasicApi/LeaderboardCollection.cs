namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Collections of Leaderboards.  When showing a leaderboard, it displays either the Social scores, which
  /// includes all scores of the signed-in player and his friends, or the Public scores, which includes
  /// every player in the game.
  /// </summary>
  public enum LeaderboardCollection
  {
    /// <summary>
    /// The leaderboard is shown for all players in the game.
    /// </summary>
    Public = 1,

    /// <summary>
    /// The leaderboard is shown only for the signed-in player and his friends.
    /// </summary>
    Social = 2
  }
}
