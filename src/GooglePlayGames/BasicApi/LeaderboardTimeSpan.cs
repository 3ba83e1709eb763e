namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Indicates the time period used to filter the scores displayed on a leaderboard.  If the
  /// timespan is Daily the scores displayed are only the ones submitted that day.  The Weekly
  /// filter limits the displayed scores to ones submitted the current week.  The AllTime filter
  /// shows all scores recorded.
  /// </summary>
  public enum LeaderboardTimeSpan
  {
    /// <summary>
    /// Only the scores posted today are shown.
    /// </summary>
    Daily = 1,

    /// <summary>
    /// Only the scores posted this week are shown.
    /// </summary>
    Weekly = 2,

    /// <summary>
    /// Show the scores for all time.
    /// </summary>
    AllTime = 3
  }
}
