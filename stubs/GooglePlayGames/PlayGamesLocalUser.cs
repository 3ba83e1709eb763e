// Stand-in of the Play Games plug-in's local user: the player named by the setting
// PLAY_GAMES_PLAYER signs in; with it unset or empty, sign-in fails.
using System;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get; private set; }

        public string userName { get; private set; }

        // Calls back at once (on the caller's thread) with the outcome.
        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER");
            authenticated = !string.IsNullOrEmpty(name);
            userName = authenticated ? name : null;
            PlayGamesPlatform.Log(authenticated ? "signed in as " + name
                                                : "sign-in failed: PLAY_GAMES_PLAYER is not set");
            callback(authenticated);
        }

        internal void SignOut()
        {
            authenticated = false;
            userName = null;
        }
    }
}
