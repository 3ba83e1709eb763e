namespace GooglePlayGames.BasicApi.Quests
{
  /// <summary>
  /// The result of an Accept quest API call.
  /// </summary>
  public enum QuestAcceptStatus
  {
    /// <summary>
    /// The quest was successfully accepted.
    /// </summary>
    Success = 0,

    /// <summary>
    /// The quest could not be accepted because of a problem with the input.  The quest id
    /// may not be valid.
    /// </summary>
    BadInput = 1,

    /// <summary>
    /// The acceptance failed for an internal reason.  The call may be retried.
    /// </summary>
    InternalError = 2,

    /// <summary>
    /// The acceptance failed because the calling player is not authorized to accept
    /// the quest (e.g. not found as a test account for a quest which is still unpublished.)
    /// </summary>
    NotAuthorized = 3,

    /// <summary>
    /// The call did not respond within the necessary time.
    /// </summary>
    Timeout = 4,

    /// <summary>
    /// The quest could not be accepted because it is expired.
    /// </summary>
    QuestNoLongerAvailable = 5, /* QUEST_NO_LONGER_AVAILABLE */

    /// <summary>
    /// The acceptance failed as the quest is not yet available for acceptance.
    /// </summary>
    QuestNotStarted = 6,  /* QUEST_NOT_STARTED */
  }
}
