namespace GooglePlayGames.BasicApi.Quests
{
  /// <summary>
  /// The current state of a milestone in a quest.
  /// </summary>
  public enum MilestoneState
  {
    /// <summary>
    /// The criteria in the milestone has not yet been met.
    /// </summary>
    NotStarted = 1,  /* NOT_STARTED in the C++ client */

    /// <summary>
    /// The criteria for the milestone has been met but the server has not yet verified
    /// that the criteria has been met.  Incremental quests are eventually
    /// consistent, so to fully verify the state of the quest you need to wait for
    /// consistency.
    /// </summary>
    NotCompleted = 2, /* NOT_COMPLETED / COMPLETED in the C++ client */

    /// <summary>
    /// The criteria for the milestone has been met and confirmed by the server, but
    /// the rewards have not yet been claimed.
    /// </summary>
    CompletedNotClaimed = 3, /* COMPLETED_NOT_RECEIVED in the C++ client */


    /// <summary>
    /// The user has completed the milestone and the rewards have been claimed.
    /// </summary>
    Claimed = 4      /* RECEIVED in the C++ client */
  }
}
