/*
 * Draws one side's captured-pieces window. A portrait is chosen from the computer and multiplayer
 * flags, and captured piece icons are laid out by their array index. Avatar images are downloaded
 * by a coroutine that is queued for LateUpdate. A downloaded avatar can be broadcast to all
 * real-time peers behind a zero leading byte. The window starts above the top edge of the screen.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class PiecesCapturedWindowScript : MenuWindowScript
{
  public Texture2D computerIcon;
  public Texture2D humanIcon;
  public Texture2D avatarIcon;
  public Texture2D defaultIcon;
  public String displayName;
  public bool isMultiplayer = false;
  public bool isComputer = true;
  /// <summary>
  /// Static, so every instance shares it. Whichever instance dequeues an action, the lambda still
  /// starts the coroutine on the instance that enqueued it.
  /// </summary>
  private static readonly Queue<Action> executeOnLateUpdate = new Queue<Action>();

  [Serializable]
  public class PieceCaptured
  {
    public Texture icon;
    public bool captured;
  }

  public PieceCaptured[] pieceIcon;

  protected override void Start()
  {
    base.Start();
    currentSize = size;
    // A y of -size.y puts the window fully above the screen.
    position = new Vector2(position.x, -size.y);
    currentPosition = position;
  }

  protected override void Update()
  {
    base.Update();
  }

  private void LateUpdate()
  {
    // Only one queued action runs per frame per instance, so several queued loads are spread over
    // successive frames.
    if (executeOnLateUpdate.Count > 0) 
    {
      executeOnLateUpdate.Dequeue().Invoke();
    }
  }

  public void SetAvatar(Texture2D avatar)
  {
    avatarIcon = avatar;
  }

  public void LoadImage(string AvatarURL, bool toSend)
  {
    // Defers the coroutine start to LateUpdate instead of starting it inside this call.
    executeOnLateUpdate.Enqueue(() =>
      {
        StartCoroutine(LoadAvatarImage(AvatarURL, toSend));
      }
    );
  }

  IEnumerator LoadAvatarImage(string AvatarURL, bool toSend)
  {
    // A null or empty URL skips the download and falls back to defaultIcon.
    if (!string.IsNullOrEmpty(AvatarURL))
    {
      WWW www = new WWW(AvatarURL);
      // Polls once per frame until the request finishes.
      while (!www.isDone)
      {
        yield return null;
      }

      if (www.error == null)
      {
        avatarIcon = www.texture;
        if (toSend)
        {
          // The message is one zero byte followed by the raw image bytes. For example, a 1000-byte
          // image becomes a 1001-byte message with envelope[0] = 0. It is sent reliably to every
          // peer.
          byte[] envelope = new byte[www.bytes.Length + 1];
          envelope[0] = 0;
          System.Array.Copy(www.bytes, 0, envelope, 1, www.bytes.Length);
          PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, envelope);
        }
      }
      else
      {
        avatarIcon = defaultIcon;
      }
      www.Dispose();
    }
    else
    {
      avatarIcon = defaultIcon;
    }
  }

  protected override void WindowFunction(int windowID)
  {
    // Drawing continues after show turns false while position or size still differs from its
    // target, so the window keeps rendering until it is hidden.
    if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
    {
      if (isComputer)
      {
        if (!isMultiplayer)
        {
          GUI.Label(new Rect(88, 94, 64, 64), computerIcon);
        }
        else
        {
          GUI.Label(new Rect(88, 94, 64, 64), avatarIcon);
        }
      }
      else
      {
        if (!isMultiplayer)
        {
          GUI.Label(new Rect(88, 94, 64, 64), humanIcon);
        }
        else
        {
          GUI.Label(new Rect(88, 94, 64, 64), avatarIcon);
        }
      }


      // Uncaptured entries draw nothing. Entries 0 to 2 sit on the y = 50 row at x 4, 44 and 84.
      // Entry 3 is drawn at (40,100). Entry 4 is labelled "MAT". Entries 5 to 7 continue the y =
      // 50 row at x 124, 164 and 204. Entries 8 and up form a y = 20 row of 28-pixel icons. The
      // checks for 3 and 4 come first so those entries skip the i < 8 formula.
      for (int i = 0; i < pieceIcon.Length; i++)
      {
        if (i == 3 && pieceIcon[i].captured) 
        {
          GUI.Label(new Rect(40, 100, 48, 48), pieceIcon[i].icon);
        }
        else
          if (i == 4 && pieceIcon[i].captured) 
          {
            GUI.Label(new Rect(150, 86, 64, 64), new GUIContent("MAT", pieceIcon[i].icon));
          }
          else
            if (i < 3 && pieceIcon[i].captured) 
            {
              GUI.Label(new Rect(4 + i * 40, 50, 38, 38), pieceIcon[i].icon);
            }
            else
              if (i < 8 && pieceIcon[i].captured)
              {
                GUI.Label(new Rect(4 + (i - 2) * 40, 50, 38, 38), pieceIcon[i].icon);
              }
              else
                if (i > 7 && pieceIcon[i].captured)
                {
                  GUI.Label(new Rect(5 + (i - 8) * 30, 20, 28, 28), pieceIcon[i].icon);
                }
      }
    }
  }
}
