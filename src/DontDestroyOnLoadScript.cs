/*
 * Keeps the attached GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class DontDestroyOnLoadScript : MonoBehaviour
{
  void Awake()
  {
    DontDestroyOnLoad(transform.gameObject);
  }
}
