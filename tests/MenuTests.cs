/*
 * Drives the game's menus through GameRun scripts and checks the printed board, screen and camera,
 * and the files it writes. One test starts Level 5, moves, and restarts it twice, once from the
 * menu and once with the r key, comparing boards with the first. Another sets options in the
 * window, checks Options.chess, then starts a second run in the same home and reads the toggles
 * back. The last checks that the camera turns to the side to move in a human game.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Levels from the main menu and their restart, the options window and its file,
// and the view in a human-vs-human game.
public class MenuTests
{
    // The eight ranks of a `board` print.
    static string Ranks(string board)
    {
        // Only the first nine lines of a board print are compared, so whatever the game prints
        // after them is left out.
        return string.Join("\n", board.Split('\n').Take(9));
    }

    [Fact]
    public void SelectLevelFiveStartsItAndRestartBeginsItAgain()
    {
        using GameRun run = new GameRun();
        // The script restarts twice: first through the main menu's Restart Level, then with the r
        // key.
        string output = run.Play("wait 1.5", "board",
            "press menu_main", "wait 1", "press Start a Level", "wait 1", "press Level 5", "wait 1.5", "screen",
            "tap e2", "tap e4", "wait 2.5", "press menu_main", "wait 1", "press Restart Level", "wait 1.5", "board", "screen",
            "tap d2", "tap d4", "wait 2.5", "key r", "wait 1.5", "board", "screen");

        Assert.Contains("Move: Pawn e4", output);
        Assert.Contains("Move: Pawn d4", output);
        string[] boards = GameRun.After(output, "board").ToArray();
        // Each restart must bring the board back to its state before any move.
        Assert.Equal(Ranks(boards[0]), Ranks(boards[1]));
        Assert.Equal(Ranks(boards[0]), Ranks(boards[2]));
        Assert.All(GameRun.After(output, "screen"), screen => Assert.Contains("window \"Level 5\"", screen));
        string autosave = File.ReadAllText(run.PathOf("Autosave.chess"));
        // The newline makes sure the level is exactly 5.
        Assert.Contains("DifficultyLevel=5\n", autosave);
        Assert.DoesNotContain("\nMove=", autosave);
    }

    [Fact]
    public void OptionsChosenInTheWindowAreSavedAndReadAtTheNextStart()
    {
        using GameRun run = new GameRun();
        // (489, 240) is Player Black's Human button; `press Human` would press White's.
        string first = run.Play("wait 1.5", "press menu_main", "wait 1", "press Options", "wait 1",
            "click 489 240", "press Dolphin (Hard)", "press Flip", "press Jump", "press New Game", "wait 1.5", "screen");

        Assert.Contains("window \"Level 1\"", GameRun.After(first, "screen")[0]);
        Assert.Contains("BlackIntellegence=Human", File.ReadAllText(run.PathOf("Autosave.chess")));
        string options = File.ReadAllText(run.PathOf("Options.chess"));
        Assert.Contains("BlackPlayer=\"Human\"", options);
        Assert.Contains("Engine=\"Dolphin\"", options);
        Assert.Contains("CamRotationMode=\"Flip\"", options);
        Assert.Contains("Jump=\"false\"", options);

        // A second run in the same home, so the game reads the Options.chess the first run wrote.
        string second = run.Play("wait 1.5", "press menu_main", "wait 1", "press Options", "wait 1", "screen");
        // The toggles in order: White Human, Computer; Black Human, Computer; Mouse, Squirrel,
        // Dolphin; Auto, Rotate, Flip; Jump, Show Captured.
        string toggles = string.Join(" ", Regex.Matches(GameRun.After(second, "screen")[0], "toggle (on|off)").Select(m => m.Groups[1].Value));
        // Auto stays on beside Flip, Dolphin replaces the default engine, and Jump reads off while
        // Show Captured stays on.
        Assert.Equal("on off on off off off on on off on off on", toggles);
    }

    [Fact]
    public void InAHumanGameTheViewTurnsToTheSideToMove()
    {
        using GameRun run = new GameRun();
        // Only Black is changed; the view turning is left as the default.
        File.WriteAllText(run.PathOf("Options.chess"), "<Setup BlackPlayer=\"Human\" />");
        string output = run.Play("wait 1.5", "press menu_main", "wait 1", "press New Game", "wait 1.5", "camera",
            "tap e2", "tap e4", "wait 3", "camera", "tap e7", "tap e5", "wait 3", "camera", "board");

        string[] cameras = GameRun.After(output, "camera").ToArray();
        // White's view sits at negative z; after White's move the second camera views from
        // positive z, and after Black's the first returns.
        Assert.StartsWith("camera 1 at (0, 18, -16)", cameras[0]);
        Assert.StartsWith("camera 2 at (0, 18, 16)", cameras[1]);
        Assert.StartsWith("camera 1 at (0, 18, -16)", cameras[2]);
        Assert.Contains("e5=Black_Pawn_e ", GameRun.After(output, "board")[0]);
    }
}
