/*
 * Drives the menu bar windows, the custom chess window and the camera through GameRun scripts,
 * checking screen, camera and board dumps and the saved options. MenuBarTests sits in its own
 * class, and its roughly 32-second timeline checks the bar's state after each step.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

// The move history and captured-pieces windows from the menu bar, the custom chess window, and the
// custom view window and the camera's touches.
public class WindowTests
{
    [Fact]
    public void MenuBarShowsAndHidesTheHistoryAndCapturedWindows()
    {
        using GameRun run = new GameRun();
        string output = run.Play("wait 1.5", "press menu_history", "press menu_captured", "wait 1", "screen",
            "press menu_history", "press menu_captured", "wait 1", "screen");

        List<string> screens = GameRun.After(output, "screen");
        // With both windows shown, the Level 2 window is no longer on screen. Pressing both
        // buttons again brings it back and removes the captured windows.
        Assert.DoesNotContain("window \"Level 2\"", screens[0]);
        Assert.Contains("window \"Black pieces captured\"", screens[0]);
        Assert.Contains("window \"White pieces captured\"", screens[0]);
        Assert.Contains("window \"Level 2\"", screens[1]);
        Assert.DoesNotContain("pieces captured", screens[1]);
        // No exception text may appear anywhere in the run's output.
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void CustomChessButtonsChangeTheSetsAndSaveThemInTheOptions()
    {
        using GameRun run = new GameRun();
        // The c key opens Custom Chess, and each of the four buttons moves its set to 1. The press
        // after them must close the window, as the second screen shows.
        string output = run.Play("wait 1.5", "key c", "wait 1", "screen", "press custom_pieces", "press custom_squares",
            "press custom_boards", "press custom_environment", "wait 0.5", "press . X ..", "wait 1", "screen");

        List<string> screens = GameRun.After(output, "screen");
        Assert.Contains("window \"Custom Chess\"", screens[0]);
        Assert.DoesNotContain("Custom Chess", screens[1]);
        string options = File.ReadAllText(run.PathOf("Options.chess"));
        Assert.Contains(" Pieces=\"1\"", options);
        Assert.Contains(" Squares=\"1\"", options);
        Assert.Contains(" Board=\"1\"", options);
        Assert.Contains(" Environment=\"1\"", options);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void CustomViewButtonsAndTouchesMoveTheCamera()
    {
        using GameRun run = new GameRun();
        // With an empty human-vs-human game, White's e2e4 is the first move.
        run.SaveGame("Human", "");
        string output = run.Play("wait 2", "key v", "wait 1",
            // Face to face: the view stays on White's side after White's move.
            "press view_player_position", "tap e2", "tap e4", "wait 2.5", "camera",
            "press view_cameras_1_2", "wait 0.5", "camera",
            "press view_switch_player", "wait 0.5", "camera", "wait 2.5", "camera",
            "press view_2d", "wait 0.5", "camera",
            "pinch 500 360 700 360 -20 0 20 0", "camera",
            "touch moved 640 360 30 0", "camera",
            "touch began 640 360 0 0 2", "camera");

        List<string> cameras = GameRun.After(output, "camera");
        // Face to face, camera 1 sits on White's side, at negative z.
        Assert.StartsWith("camera 1 at (0, 18, -16)", cameras[0]);
        Assert.StartsWith("camera 3 at (0, 18, -16)", cameras[1]);
        // Halfway, the camera is on its way round the board.
        Assert.DoesNotContain("at (0, 18,", cameras[2]);
        // Switching players carries the camera round to the mirrored z. The dump taken 0.5 s in
        // shows it still between the two sides.
        Assert.StartsWith("camera 4 at (0, 18, 16)", cameras[3]);
        Assert.StartsWith("camera 8 at (0, 26, 0) looking (0, -1, 0) orthographic size 12", cameras[4]);
        // The two fingers move 20 px apart on each side, and the orthographic size drops from 12
        // to 8.57.
        Assert.Contains("orthographic size 8.57", cameras[5]);
        // A 30 px drag moves the camera 3 along x.
        Assert.StartsWith("camera 8 at (3, 26, 0)", cameras[6]);
        // The touch with the trailing 2 restores both the position and size 12.
        Assert.StartsWith("camera 8 at (0, 26, 0) looking (0, -1, 0) orthographic size 12", cameras[7]);
        string options = File.ReadAllText(run.PathOf("Options.chess"));
        Assert.Contains("Camera=\"8\"", options);
        // After the view changes, the options end with Camera 8 and Pieces 4, with LastPieces 0.
        Assert.Contains(" Pieces=\"4\" LastPieces=\"0\"", options);
        Assert.DoesNotContain("Exception", output);
    }
}

// The menu bar slides with Tab and with a drag from the left edge, and closes by itself 30 s
// after the start; alone in its class so that its long wait runs beside the other tests.
public class MenuBarTests
{
    [Fact]
    public void MenuBarSlidesWithTabAndDragAndClosesByItself()
    {
        using GameRun run = new GameRun();
        string output = run.Play("wait 1", "key tab", "wait 1", "screen", "key tab", "wait 1", "screen",
            "touch began 20 300", "touch moved 5 300 -15 0", "touch ended 5 300", "wait 1", "screen",
            "touch began 5 300", "touch moved 60 300 55 0", "touch ended 60 300", "wait 1", "screen",
            "wait 21", "screen", "wait 6", "screen");

        List<string> screens = GameRun.After(output, "screen");
        // Step by step: Tab closes the bar, which is open at the start, and Tab reopens it. A 15
        // px drag to the left closes it, and a 55 px drag from the edge opens it. About 26 s in,
        // it is still open; by about 32 s it has closed by itself.
        bool[] open = { false, true, false, true, true, false };
        for (int i = 0; i < open.Length; i++)
        {
            // The bar counts as open when "[menu_main]" is on screen. A failure message gives the
            // screen index and its text.
            Assert.True(open[i] == screens[i].Contains("[menu_main]"), "screen " + i + ":\n" + screens[i]);
        }
    }
}
