/*
 * Initialises Google Play Games at startup with a default client configuration and debug logging,
 * then activates it as the social platform. Also holds the achievement id constants.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class StartGoogleServices : MonoBehaviour
{
  void Start()
  {
    // A Builder with no options set produces the default configuration.
    PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
      .Build();

    // enables debug logs
    PlayGamesPlatform.DebugLogEnabled = true;
    // InitializeInstance runs before Activate so that the platform Activate installs is built from
    // this configuration.
    PlayGamesPlatform.InitializeInstance(config);
    PlayGamesPlatform.Activate();
  }
}

/// <summary>
/// Compile-time constants are copied into the code that uses them, so a changed value only takes
/// effect once that code is recompiled.
/// </summary>
public static class GPGSIds {
  public const string achievement_mouse_engine__level_15 = "ACHIEVEMENT_ID_LEVEL_15";
  public const string achievement_mouse_engine__level_16 = "ACHIEVEMENT_ID_LEVEL_16";
  public const string achievement_welcome = "ACHIEVEMENT_ID_WELCOME";
  public const string achievement_mouse_engine__level_1 = "ACHIEVEMENT_ID_LEVEL_1";
  public const string achievement_mouse_engine__level_2 = "ACHIEVEMENT_ID_LEVEL_2";
  public const string achievement_mouse_engine__level_3 = "ACHIEVEMENT_ID_LEVEL_3";
  public const string achievement_mouse_engine__level_4 = "ACHIEVEMENT_ID_LEVEL_4";
  public const string achievement_mouse_engine__level_5 = "ACHIEVEMENT_ID_LEVEL_5";
  public const string achievement_mouse_engine__level_6 = "ACHIEVEMENT_ID_LEVEL_6";
  public const string achievement_mouse_engine__level_7 = "ACHIEVEMENT_ID_LEVEL_7";
  public const string achievement_mouse_engine__level_8 = "ACHIEVEMENT_ID_LEVEL_8";
  public const string achievement_mouse_engine__level_9 = "ACHIEVEMENT_ID_LEVEL_9";
  public const string achievement_mouse_engine__level_10 = "ACHIEVEMENT_ID_LEVEL_10";
  public const string achievement_mouse_engine__level_11 = "ACHIEVEMENT_ID_LEVEL_11";
  public const string achievement_mouse_engine__level_12 = "ACHIEVEMENT_ID_LEVEL_12";
  public const string achievement_mouse_engine__level_13 = "ACHIEVEMENT_ID_LEVEL_13";
  public const string achievement_mouse_engine__level_14 = "ACHIEVEMENT_ID_LEVEL_14";
}
