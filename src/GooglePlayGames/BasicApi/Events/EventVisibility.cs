namespace GooglePlayGames.BasicApi.Events
{
  /// <summary>
  /// The visibility of an event.  Visible events are shown in the UI, hidden events are not.
  /// </summary>
  public enum EventVisibility
  {
    /// <summary>
    /// This event should not be displayed in the UI by default.
    /// </summary>
    Hidden = 1,  /* Matches EventVisibility constants */

    /// <summary>
    /// This event should be displayed in the UI by default.
    /// </summary>
    Revealed = 2 /* Matches EventVisibility constants */
  }
}
