using UnityEngine;
using System;

/// <summary>
/// Shows the three timers and the moves played, newest pair first. The caption ("Level N" or
/// "Online Game") is the window's title.
/// </summary>
public class MoveHistoryWindowScript : MenuWindowScript
{
  public String movesHistory;
  public String timersString;

  protected override void Start()
  {
    base.Start();
    currentSize = size;
    // Starts at x = aspect.x, just past the right edge; ShowMoveHistory slides it in by its width.
    position = new Vector2(aspect.x, position.y);
    currentPosition = position;
  }

  protected override void Update()
  {
    base.Update();
  }

  protected override void WindowFunction(int windowID)
  {
    if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
    {
      // White's clock, the current move's timer and Black's clock.
      GUI.Label(new Rect(15, 20, size.x - 30, 20), timersString);

      // The history is written as "2. Nf3|1. e4 e5|": one pair of moves per entry, newest first.
      string[] entries = (movesHistory != null ? movesHistory : string.Empty).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
      for (int i = 0; i < entries.Length; i++)
      {
        GUI.Label(new Rect(15, 45 + i * 20, size.x - 30, 20), entries[i]);
      }
    }
  }
}
