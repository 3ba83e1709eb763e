namespace GooglePlayGames.BasicApi.SavedGame
{
  /// <summary>
  /// The callback function to resolve conflicts between states in the cloud and local.
  /// </summary>
  public delegate void ConflictCallback(IConflictResolver resolver,
                                        ISavedGameMetadata original, byte[] originalData,
                                        ISavedGameMetadata unmerged, byte[] unmergedData);
}
