using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// A delegate which will be called if an invitation is received either in the foreground or
  /// was delivered when the app was backgrounded.
  /// </summary>
  public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
