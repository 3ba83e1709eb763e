/*
 * Level-selection window with four tier headers over a 4×4 grid of sixteen level buttons, plus
 * Back, Close and X buttons. Every button plays the Audio click. A level button calls
 * Manager.ShowSelectLevel and ShowMainMenu, then StartNewLevel with the 1-based level number.
 */
using UnityEngine;

public class SelectLevelWindowScript : MenuWindowScript
{
  private GUIStyle myButtonStyle;
  private GUIStyle myBoxStyle;

  protected override void Start()
  {
    base.Start();
    this.speed = 40;
    currentSize = size;
    // Centred horizontally in the aspect width, and starting fully above the screen.
    position = new Vector2((aspect.x - size.x) / 2, -size.y);
    currentPosition = position;

    // Copies the skin styles so the font size of 18 does not change the shared skin.
    myButtonStyle = new GUIStyle(skin.button);
    myButtonStyle.fontSize = 18;

    myBoxStyle = new GUIStyle(skin.box);
    myBoxStyle.fontSize = 18;
  }

  protected override void Update()
  {
    base.Update();
  }

  protected override void WindowFunction(int windowID)
  {
    if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
    {
      GUI.Box(new Rect(10, 22, size.x - 20, size.y - 87), string.Empty);

      GUI.Box(new Rect(20, 30, 415, 30), "Beginner Levels", myBoxStyle);
      GUI.Box(new Rect(20, 120, 415, 30), "Intermediate Levels", myBoxStyle);
      GUI.Box(new Rect(20, 210, 415, 30), "Advanced Levels", myBoxStyle);
      GUI.Box(new Rect(20, 300, 415, 30), "Master Levels", myBoxStyle);

      // The loop advances only through ++i in the label. The Rect is computed with the old i, and
      // the label and the level use the new one. For example, with i = 5 the column is 1 and the
      // row is 1, so the button is at (125,150), is labelled "Level 6" and starts level 6. Rows
      // are 90 apart to match the headers at y 30, 120, 210 and 300.
      for (int i = 0; i < 16;)
      {
        if (GUI.Button(new Rect(20 + i % 4 * 105, 60 + (i / 4) * 90, 100, 50), "Level " + ++i, myButtonStyle))
        {
          Manager.ShowSelectLevel();
          Manager.ShowMainMenu();
          Manager.StartNewLevel(i);
          Audio.Play();
        }
      }

      GUI.Box(new Rect(size.x - 215, size.y - 60, 100, 50), string.Empty);

      // Back only calls ShowSelectLevel, while Close below also calls ShowMainMenu.
      if (GUI.Button(new Rect(size.x - 215, size.y - 60, 100, 50), "< Back", myButtonStyle))
      {
        Manager.ShowSelectLevel();
        Audio.Play();
      }

      GUI.Box(new Rect(size.x - 110, size.y - 60, 100, 50), string.Empty);

      if (GUI.Button(new Rect(size.x - 110, size.y - 60, 100, 50), "Close", myButtonStyle))
      {
        Manager.ShowSelectLevel();
        Manager.ShowMainMenu();
        Audio.Play();
      }

      GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);

      // The corner X button behaves like Back.
      if (GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X .."))
      {
        Manager.ShowSelectLevel();
        Audio.Play();
      }
    }
  }
}
