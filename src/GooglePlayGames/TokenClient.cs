/*
 * Returns the email and access token directly, and hands back an ID token through a callback.
 */
using System;

namespace GooglePlayGames
{
  internal interface TokenClient
  {
    string GetEmail();
    string GetAccessToken();
    void GetIdToken(String serverClientId, Action<String> idTokenCallback);
    void SetRationale(String rationale);
  }
}
