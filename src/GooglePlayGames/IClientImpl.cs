/*
 * Internal factory for the platform configuration and for a token client, which takes a reset
 * flag.
 */
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
  internal interface IClientImpl
  {
    PlatformConfiguration CreatePlatformConfiguration();

    TokenClient CreateTokenClient(bool reset);
  }
}
