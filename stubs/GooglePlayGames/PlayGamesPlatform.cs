// Stand-in of the Play Games plug-in's platform object: sign-in of a player named by a setting,
// and the real-time rooms of RealTimeMultiplayerClient. There is no game server.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        // Usable before InitializeInstance and Activate, in any order.
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        // When on, the stand-in logs its steps with Debug.Log.
        public static bool DebugLogEnabled { get; set; }

        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

        public RealTimeMultiplayerClient RealTime { get; } = new RealTimeMultiplayerClient();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Log("initialized");
        }

        public static void Activate()
        {
            Log("activated");
        }

        // Silent or not, sign-in is the same here: it calls back at once.
        public void Authenticate(Action<bool> callback, bool silent)
        {
            localUser.Authenticate(callback);
        }

        public void SignOut()
        {
            localUser.SignOut();
            Log("signed out");
        }

        // Call on the main thread only.
        internal static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGames: " + message);
            }
        }
    }
}
