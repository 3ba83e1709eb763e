namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// When showing a leaderboard, how is the visible area determined.  By default, the
  /// leaderboard will be shown starting at the top of the leaderboard (TopScores). If
  /// you'd prefer the leaderboard to be scrolled so that the current player is centered within
  /// the scores shown, use PlayerCentered.
  /// </summary>
  public enum LeaderboardStart
  {
    /// <summary>
    /// The leaderboard will be scrolled so the displayed scores are at the top of the
    /// scoreboard.
    /// </summary>
    TopScores = 1,

    /// <summary>
    /// The leaderboard will be scrolled so as to show the current player's scores.
    /// If the current player does not have any scores the leaderboard will be shown from the top.
    /// </summary>
    PlayerCentered = 2
  }
}
