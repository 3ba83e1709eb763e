/*
 * On Start, loads the scene named by levelName synchronously. LoadALevel is an async alternative
 * that keeps its operation in a field.
 */
using UnityEngine;
using System.Collections;

public class LoadingBehaviourScript : MonoBehaviour
{
  public string levelName;
  private AsyncOperation async;

  void Start()
  {
    Application.LoadLevel(levelName);
  }

  IEnumerator LoadALevel(string lvlname)
  {
    async = Application.LoadLevelAsync(lvlname);
    yield return async;
  }
}
