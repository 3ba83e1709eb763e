/*
 * Side window showing who is thinking and a timer. In multiplayer it names the opponent. Otherwise
 * it shows remaining-time labels and a right-to-left row of unlocked buttons, each calling a named
 * method on its configured object through SendMessage.
 */
using UnityEngine;
using System;

public class ThinkingWindowScript : MenuWindowScript
{
  public bool isMultiplayer = false;
  public String opponentName;
  public String timerString;

  [Serializable]
  public class MenuElement
  {
    public bool locked;
    public Texture2D[] icon = new Texture2D[2];
    public bool black = true;
    public GameObject script;
    public String function;
    public String[] parameters;
  }

  public MenuElement[] menuElements;

  protected override void Start()
  {
    base.Start();
    currentSize = size;
    // An x of aspect.x places the window just past the right edge of the screen.
    position = new Vector2(aspect.x, position.y);
    currentPosition = position;
  }

  protected override void Update()
  {
    base.Update();
  }

  /// <summary>
  /// These are loop counters kept as fields and reset each time the loop starts.
  /// </summary>
  private int i;
  private int j;

  protected override void WindowFunction(int windowID)
  {
    if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
    {
      if (isMultiplayer)
      {
        GUI.Label(new Rect(15, 20, 190, 20), opponentName);
        GUI.Label(new Rect(15, 40, 190, 20), "is thinking");
        // A null timer shows "00:00". The bold tags depend on rich text.
        GUI.Label(new Rect(15, 60, 190, 20), "Time: <b>" + (timerString != null ? timerString : "00:00") + "</b>");
      }
      else
      {
        GUI.Label(new Rect(15, 20, 190, 20), "Average");
        GUI.Label(new Rect(15, 40, 190, 20), "Remaining");
        GUI.Label(new Rect(15, 60, 190, 20), "Time: <b>" + (timerString != null ? timerString : "00:00") + "</b>");

        // j counts only drawn buttons, so locked elements leave no gap. For example, with size.x =
        // 400 the first button is at x 321 and the next at 251.
        for (j = 1, i = 0; i < menuElements.Length; i++)
        {
          if (!menuElements[i].locked)
          {
            // icon[0] is used for black, icon[1] otherwise.
            if (GUI.Button(new Rect(size.x - 9 - j * 70, 20, 64, 64), (menuElements[i].black ? menuElements[i].icon[0] : menuElements[i].icon[1])))
            {
              // A button without a target object does nothing, not even play the click sound.
              if (menuElements[i].script != null)
              {
                menuElements[i].script.SendMessage(menuElements[i].function);
                Audio.Play();
              }
            }
            j++;
          }
        }
      }
    }
  }
}
