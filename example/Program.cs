// The host's part of the game: starts the engine stand-in on the loading scene, runs its frame loop
// at a steady pace with the real clock, takes a user's input from standard input, one command a
// line, and prints what is on the screen. At the end of its input it quits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

static class Program
{
    const double FrameSeconds = 1.0 / 60.0;

    static int Main()
    {
        // The game keeps Options.chess and Autosave.chess in the user's documents folder; on a
        // machine that has none, HOME serves as it.
        if (Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) == "")
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("HOME"));
        }
        Scenes.Register();
        BlockingCollection<string> commands = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        EngineHost.LoadScene(Scenes.Loading);
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (!EngineHost.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now >= waitUntil)
            {
                if (commands.TryTake(out string line))
                {
                    waitUntil = now + Run(line.Trim());
                }
                else if (commands.IsCompleted)
                {
                    break;
                }
            }
            EngineHost.Frame((float)(now - last));
            last = now;
            double rest = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
            if (rest > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
        }
        return 0;
    }

    // Runs one command; returns the seconds to wait before the next one. Input commands give the
    // input for the frame that follows.
    static double Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return 0;
        }
        Console.WriteLine("> " + line);
        string rest = line.Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "click":
                    EngineHost.Click(ToInput(Number(words[1]), Number(words[2])));
                    break;
                case "press":
                    Press(rest);
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "key":
                    if (rest == "escape" || rest == "tab")
                    {
                        EngineHost.PressKey(rest == "escape" ? KeyCode.Escape : KeyCode.Tab);
                    }
                    else
                    {
                        EngineHost.PressKey(rest);
                    }
                    break;
                case "touch":
                    EngineHost.SetTouches(Touch(words, 1, words.Length > 6 ? (int)Number(words[6]) : 1));
                    break;
                case "pinch":
                    EngineHost.SetTouches(Touch(new[] { "", "moved", words[1], words[2], words[5], words[6] }, 1, 1),
                        Touch(new[] { "", "moved", words[3], words[4], words[7], words[8] }, 1, 1));
                    break;
                case "wait":
                    return Number(words[1]);
                case "screen":
                    PrintScreen();
                    break;
                case "board":
                    PrintBoard();
                    break;
                case "camera":
                    PrintCamera();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (IndexOutOfRangeException)
        {
            Console.WriteLine("missing arguments: " + line);
        }
        catch (FormatException)
        {
            Console.WriteLine("not a number in: " + line);
        }
        return 0;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Commands give screen points as `screen` prints them: pixels from the top-left corner.
    static Vector2 ToInput(float x, float y)
    {
        return new Vector2(x, Screen.height - y);
    }

    // "touch PHASE X Y [DX DY] [TAPS]": one touch for one frame.
    static Touch Touch(string[] words, int first, int taps)
    {
        Touch touch = new Touch();
        touch.phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[first], true);
        touch.position = ToInput(Number(words[first + 1]), Number(words[first + 2]));
        if (words.Length > first + 4)
        {
            touch.deltaPosition = new Vector2(Number(words[first + 3]), -Number(words[first + 4]));
        }
        touch.tapCount = taps;
        return touch;
    }

    // Presses the control on the screen whose text (without its markup) or icon name is the given
    // text, or else the first whose text starts with it. The speaker icon is a UI button: its click
    // calls the two listeners a Unity button would hold.
    static void Press(string text)
    {
        if (text == "speaker")
        {
            GameObject.Find("Menus").GetComponent<MenuManagerScript>().SetAudioVolume();
            GameObject.Find("Speaker").GetComponent<AudioBehaviourScript>().SwitchSprite();
            return;
        }
        EngineHost.GuiControl[] clickable = EngineHost.Gui
            .Where(c => (c.Kind == "Button" || c.Kind == "Toggle") && OnScreen(c.Rect))
            .ToArray();
        EngineHost.GuiControl control = clickable.FirstOrDefault(c => Plain(c.Text) == text || c.Image == text)
            ?? clickable.FirstOrDefault(c => Plain(c.Text).StartsWith(text, StringComparison.Ordinal) && text.Length > 0);
        if (control == null)
        {
            Console.WriteLine("press: no control '" + text + "' on the screen");
            return;
        }
        EngineHost.Click(control.ClickPoint);
    }

    // Taps a board square where the active camera shows it: the first point over the square, or
    // over the piece standing on it, that a ray from the camera reaches.
    static void Tap(string square)
    {
        GameObject target = GameObject.Find("Square_" + square);
        if (target == null)
        {
            Console.WriteLine("tap: no square " + square);
            return;
        }
        GameObject piece = PieceOn(target);
        float[] offsets = { 0f, 0.3f, -0.3f, 0.6f, -0.6f, 0.85f, -0.85f };
        foreach (float height in new[] { 0f, 0.4f })
        {
            foreach (float dz in offsets)
            {
                foreach (float dx in offsets)
                {
                    Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position + new Vector3(dx, height, dz));
                    Vector2 point = new Vector2(screen.x, screen.y);
                    RaycastHit hit;
                    if (screen.z > 0 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(point.x, point.y, 0f)), out hit)
                        && (hit.collider.gameObject == target || hit.collider.gameObject == piece))
                    {
                        EngineHost.Click(point);
                        return;
                    }
                }
            }
        }
        Console.WriteLine("tap: the camera doesn't show " + square);
    }

    static PieceBehaviourScript[] Pieces()
    {
        return GameObject.Find("White_Pieces").GetComponent<PiecesFactory>().GetComponentsInChildren<PieceBehaviourScript>()
            .Concat(GameObject.Find("Black_Pieces").GetComponent<PiecesFactory>().GetComponentsInChildren<PieceBehaviourScript>())
            .ToArray();
    }

    // The piece object standing on a square, found by where it is.
    static GameObject PieceOn(GameObject square)
    {
        Vector3 s = square.transform.position;
        PieceBehaviourScript piece = Pieces().FirstOrDefault(p =>
            Mathf.Abs(p.transform.position.x - s.x) < 0.01f && Mathf.Abs(p.transform.position.z - s.z) < 0.01f);
        return piece == null ? null : piece.gameObject;
    }

    static string Plain(string text)
    {
        return text == null ? "" : Regex.Replace(text, "<[^>]*>", "").Replace('\n', ' ').Trim();
    }

    static bool OnScreen(Rect r)
    {
        return r.width > 0 && r.height > 0 && r.x < Screen.width && r.y < Screen.height && r.x + r.width > 0 && r.y + r.height > 0;
    }

    static string Place(Rect r)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0},{1:0} {2:0}x{3:0})", r.x, r.y, r.width, r.height);
    }

    // The windows drawn in the last frame that show on the screen, with their controls.
    static void PrintScreen()
    {
        StringBuilder text = new StringBuilder("screen:\n");
        bool shown = false;
        foreach (EngineHost.GuiControl c in EngineHost.Gui)
        {
            if (c.Kind == "Window")
            {
                shown = OnScreen(c.Rect);
                if (shown)
                {
                    text.AppendLine("  window \"" + c.Text + "\" " + Place(c.Rect));
                }
            }
            else if (shown && OnScreen(c.Rect))
            {
                text.Append("    " + c.Kind.ToLowerInvariant());
                if (!string.IsNullOrEmpty(c.Text))
                {
                    text.Append(" \"" + Plain(c.Text) + "\"");
                }
                if (c.Image != null)
                {
                    text.Append(" [" + c.Image + "]");
                }
                if (c.Kind == "Toggle")
                {
                    text.Append(c.Value ? " on" : " off");
                }
                text.AppendLine(" " + Place(c.Rect));
            }
        }
        text.Append("  speaker [" + GameObject.Find("Speaker").GetComponent<UnityEngine.UI.Image>().sprite.name + "]");
        Console.WriteLine(text);
    }

    // Which piece object stands on each square, rank 8 first; the squares and pieces that are
    // selected or marked, read from their materials; the pieces off the board.
    static void PrintBoard()
    {
        StringBuilder text = new StringBuilder("board:\n");
        string selected = "", check = "", mate = "", chosen = "", off = "";
        PieceBehaviourScript[] pieces = Pieces();
        for (int rank = 8; rank >= 1; rank--)
        {
            text.Append("  " + rank + ":");
            foreach (char file in "abcdefgh")
            {
                GameObject square = GameObject.Find("Square_" + file + rank);
                GameObject piece = PieceOn(square);
                text.Append(" " + file + rank + "=" + (piece == null ? "-" : piece.name));
                if (MaterialName(square).Contains("Selected"))
                {
                    selected += " " + file + rank;
                }
            }
            text.AppendLine();
        }
        foreach (PieceBehaviourScript p in pieces)
        {
            string material = MaterialName(p.gameObject);
            if (material.StartsWith("Piece_CheckMate"))
            {
                mate += " " + p.gameObject.name;
            }
            else if (material.StartsWith("Piece_Check"))
            {
                check += " " + p.gameObject.name;
            }
            else if (material.StartsWith("Piece_Selected"))
            {
                chosen += " " + p.gameObject.name;
            }
            if (Mathf.Abs(p.transform.position.x) > 9f)
            {
                off += " " + p.gameObject.name + (p.GetComponent<Renderer>().enabled ? "" : "(hidden)");
            }
        }
        text.AppendLine("  selected squares:" + selected);
        text.AppendLine("  selected pieces:" + chosen);
        text.AppendLine("  check:" + check);
        text.AppendLine("  checkmate:" + mate);
        text.Append("  off the board:" + off);
        Console.WriteLine(text);
    }

    static string MaterialName(GameObject go)
    {
        Material material = go.GetComponent<Renderer>().sharedMaterial;
        return material == null ? "" : material.name;
    }

    static void PrintCamera()
    {
        Camera camera = Camera.main;
        int id = GameObject.Find("Cameras").GetComponent<CameraBehaviourScript>().GetActiveCameraId();
        Vector3 p = camera.transform.position;
        Vector3 f = camera.transform.rotation * new Vector3(0f, 0f, 1f);
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "camera {0} at ({1:0.##}, {2:0.##}, {3:0.##}) looking ({4:0.##}, {5:0.##}, {6:0.##}) {7}",
            id, p.x, p.y, p.z, f.x, f.y, f.z,
            camera.orthographic ? "orthographic size " + camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture)
                : "field of view " + camera.fieldOfView.ToString("0.##", CultureInfo.InvariantCulture)));
    }
}
