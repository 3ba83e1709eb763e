/*
 * Each test seeds Options.chess and the saved game, then runs a GameRun script of waits, taps,
 * presses and dumps. It checks the printed board, the screen text and the files the game writes.
 * The engine test starts all three runs before finishing any and disposes them in a finally block,
 * since an array can't sit in a using statement.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// Moving a piece by taps, the computer's answer with each engine and the thinking window's button,
// and undo.
public class PlayTests
{
    // A human-vs-human game that doesn't turn the view, so taps can follow each other quickly.
    const string HumanGame = "<Setup BlackPlayer=\"Human\" CamAutoRotation=\"false\" CapturedWindowShown=\"true\" />";

    [Fact]
    public void TapsOnABishopAndATargetCaptureWithCheck()
    {
        using GameRun run = new GameRun();
        File.WriteAllText(run.PathOf("Options.chess"), HumanGame);
        // After 1. e4 d5 2. Bb5+ c6 it is White's move, and the bishop on b5 is attacked by the c6
        // pawn.
        run.SaveGame("Human", "e2e4 d7d5 f1b5 c7c6");
        string output = run.Play("wait 3", "tap b5", "board", "tap c6", "wait 2", "board", "screen");

        string[] boards = GameRun.After(output, "board").ToArray();
        // The first dump follows the tap on b5 and lists each diagonal from b5: a6, then c6 (the
        // capture), a4, and c4 through f1, which are open because the e-pawn and the bishop have
        // left.
        Assert.Contains("selected squares: a6 c6 a4 c4 d3 e2 f1\n", boards[0]);
        Assert.Contains("selected pieces: White_Bishop_W\n", boards[0]);
        Assert.Contains("b5=- ", boards[1]);
        Assert.Contains("c6=White_Bishop_W ", boards[1]);
        // Bxc6 gives check because d7 is empty after d5, so the c6-e8 diagonal is open.
        Assert.Contains("check: Black_King_W\n", boards[1]);
        Assert.Contains("off the board: Black_Pawn_c", boards[1]);
        string screen = GameRun.After(output, "screen")[0];
        Assert.Contains("label [icon_BlackPawn3]", screen);
        Assert.Contains("label \"3. Bxc6+\"", screen);
    }

    [Fact]
    public void TheComputerAnswersWithEachEngine()
    {
        string[] engines = { "Mouse", "Squirrel", "Dolphin" };
        GameRun[] runs = engines.Select(engine => new GameRun()).ToArray();
        try
        {
            Process[] games = new Process[3];
            for (int i = 0; i < 3; i++)
            {
                File.WriteAllText(runs[i].PathOf("Options.chess"), "<Setup Engine=\"" + engines[i] + "\" />");
                // Past the first two plies, when Mouse and Squirrel search with the Stockfish port.
                runs[i].SaveGame("Computer", "e2e4 e7e5 g1f3");
                // Start returns a running process, so all three games play together before Finish
                // collects any of them.
                games[i] = runs[i].Start("wait 4", "board");
            }
            string[] outputs = games.Select(GameRun.Finish).ToArray();

            // Level 2: Mouse searches 19 ms to depth 1, Squirrel 250 ms to depth 4, Dolphin is the
            // model's own brain.
            Assert.Contains("movetime 19 depth 1", outputs[0]);
            Assert.Contains("movetime 250 depth 4", outputs[1]);
            Assert.DoesNotContain("movetime", outputs[2]);
            for (int i = 0; i < 3; i++)
            {
                // Three plies were saved, so the fourth Move= line is the computer's reply. For a
                // line such as "Move=b8c6 …", Substring(5, 2) gives the from-square b8 and
                // Substring(7, 2) gives the to-square c6. The board must show the first empty and
                // the second holding a black piece.
                string[] moves = File.ReadAllLines(runs[i].PathOf("Autosave.chess")).Where(l => l.StartsWith("Move=")).ToArray();
                Assert.Equal(4, moves.Length);
                string board = GameRun.After(outputs[i], "board")[0];
                Assert.Contains(moves[3].Substring(5, 2) + "=- ", board);
                Assert.Contains(moves[3].Substring(7, 2) + "=Black_", board);
            }
        }
        finally
        {
            foreach (GameRun run in runs)
            {
                run.Dispose();
            }
        }
    }

    [Fact]
    public void TheThinkingWindowsButtonMakesTheComputerMoveAtOnce()
    {
        using GameRun run = new GameRun();
        File.WriteAllText(run.PathOf("Options.chess"), "<Setup Engine=\"Dolphin\" />");
        // Level 8: Dolphin takes 16 minutes / 120 moves = 8 s a move.
        File.WriteAllText(run.PathOf("Autosave.chess"), "DifficultyLevel=8\nMaximumSearchDepth=8\nClockTime=960000\n"
            + "WhiteIntellegence=Human\nBlackIntellegence=Computer\nMove=e2e4 1000\n");
        // White's e2e4 is saved, so Black, the computer, is thinking at the first screen. After
        // the press it has only 1.5 s to produce its move, well under its 8 s budget.
        string output = run.Play("wait 3", "screen", "press thinking_black", "wait 1.5", "screen");

        string[] screens = GameRun.After(output, "screen").ToArray();
        Assert.Contains("window \"Thinking\"", screens[0]);
        Assert.DoesNotContain("Move: ", screens[0]);
        Assert.Contains("Move: ", GameRun.After(output, "wait 1.5")[0]);
        Assert.DoesNotContain("window \"Thinking\"", screens[1]);
    }

    [Fact]
    public void UndoBringsACapturedPieceBack()
    {
        using GameRun run = new GameRun();
        File.WriteAllText(run.PathOf("Options.chess"), HumanGame);
        run.SaveGame("Human", "e2e4 d7d5");
        string output = run.Play("wait 3", "tap e4", "tap d5", "wait 1.5", "screen", "press menu_undo", "wait 1.5", "board", "screen");

        string[] screens = GameRun.After(output, "screen").ToArray();
        Assert.Contains("label [icon_BlackPawn4]", screens[0]);
        Assert.Contains("label \"2. exd5\"", screens[0]);
        string board = GameRun.After(output, "board")[0];
        Assert.Contains("d5=Black_Pawn_d ", board);
        Assert.Contains("e4=White_Pawn_e ", board);
        // A newline is appended so the match also holds when this line comes last, and it matches
        // only when the line lists nothing.
        Assert.Contains("off the board:\n", board + "\n");
        Assert.DoesNotContain("icon_BlackPawn4", screens[1]);
        Assert.DoesNotContain("2. exd5", screens[1]);

        // A restart while an undo still moves its piece (Bxb7 back to g2) starts from the start position.
        using GameRun restart = new GameRun();
        File.WriteAllText(restart.PathOf("Options.chess"), HumanGame);
        restart.SaveGame("Human", "g2g3 h7h6 f1g2 h6h5 g2b7");
        // The replay ends on 3. Bxb7, and the r key comes 0.3 s after the undo press. f1 and g2
        // hold their start pieces only if the whole game was reset, not if just the last move was
        // undone.
        string restarted = restart.Play("wait 3", "press menu_undo", "wait 0.3", "key r", "wait 2", "board");

        string newBoard = GameRun.After(restarted, "board")[0];
        Assert.Contains("f1=White_Bishop_W ", newBoard);
        Assert.Contains("g2=White_Pawn_g ", newBoard);
        Assert.Contains("b7=Black_Pawn_b ", newBoard);
    }
}
