namespace GooglePlayGames.BasicApi.Quests
{
  /// <summary>
  /// State of the quest.  Note that unlike many other callback functions in GPG, the values
  /// of this enum do NOT match the constant values in the underlying C++ SDK.  If you are
  /// writing new code, you should use these values.
  /// </summary>
  public enum QuestState
  {
    /// <summary>
    /// The quest is upcoming and has not yet been started.  That means that users
    /// cannot yet accept the quest.
    /// </summary>
    Upcoming = 1,

    /// <summary>
    /// The quest is open for acceptance by players.
    /// </summary>
    Open = 2,

    /// <summary>
    /// The quest has been successfully accepted and milestone progress is being
    /// actively tracked.
    /// </summary>
    Accepted = 3,

    /// <summary>
    /// Note: this is internal state that should never be seen by the game.
    /// Indicates that a quest was accepted and then completed before the Play
    /// game server had a chance to register the fact that the quest was accepted.
    /// </summary>
    Completed = 4,

    /// <summary>
    /// The quest has expired and is no longer a valid quest.
    /// </summary>
    Expired = 5,

    /// <summary>
    /// No longer used.
    /// </summary>
    Failed = 6
  }
}
