namespace GooglePlayGames.BasicApi.Quests
{
  /// <summary>
  /// Result for a Claim Milestone call.
  /// </summary>
  public enum QuestClaimMilestoneStatus
  {
    /// <summary>
    /// The milestone was successfully claimed.
    /// </summary>
    Success = 0,

    /// <summary>
    /// The milestone could not be claimed because of bad input (e.g. a milestone
    /// which was already claimed).
    /// </summary>
    BadInput = 1, /* BAD_INPUT */

    /// <summary>
    /// The milestone could not be claimed because of an internal error, and the call
    /// may be retried.
    /// </summary>
    InternalError = 2, /* INTERNAL_ERROR */

    /// <summary>
    /// The milestone could not be claimed because the current player is not authorized
    /// to do so (e.g. they are not a test user if the quest is unpublished.)
    /// </summary>
    NotAuthorized = 3,  /* NOT_AUTHORIZED */

    /// <summary>
    /// The call did not return within the necessary time and the claim status is not known.
    /// </summary>
    Timeout = 4,  /* TIMEOUT */

    /// <summary>
    /// The milestone was already claimed.
    /// </summary>
    MilestoneAlreadyClaimed = 5, /* MILESTONE_CLAIMED_PREVIOUSLY */

    /// <summary>
    /// The milestone was reached but could not be claimed. 
    /// </summary>
    MilestoneClaimFailed = 6,  /* MILESTONE_CLAIM_FAILED */
  }
}
