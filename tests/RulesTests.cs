using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The rules that moving a piece rests on, each in a human-vs-human game replayed from
// Autosave.chess, then played by taps on the board.
public class RulesTests
{
    [Fact]
    public void CastlingMovesTheRookBothWays()
    {
        using GameRun run = Replayed("e2e4", "e7e5", "g1f3", "b8c6", "f1c4", "d7d6", "d2d3", "c8e6", "c2c3", "d8d7");
        string output = run.Play("wait 3", "tap e1", "tap g1", "wait 2.5", "tap e8", "tap c8", "wait 2.5", "board");

        string board = GameRun.After(output, "board")[0];
        Assert.Contains("e1=- f1=White_Rook_W g1=White_King_B h1=-", board);
        Assert.Contains("a8=- b8=- c8=Black_King_W d8=Black_Rook_W e8=-", board);
    }

    [Fact]
    public void EnPassantTakesThePawnOffTheBoardAndUndoPutsItBack()
    {
        using GameRun run = Replayed("e2e4", "a7a6", "e4e5", "d7d5");
        string output = run.Play("wait 3", "tap e5", "tap d6", "wait 2", "board", "press menu_undo", "wait 2", "board");

        List<string> boards = GameRun.After(output, "board");
        Assert.Contains("d6=White_Pawn_e", boards[0]);
        Assert.Contains("d5=- e5=-", boards[0]);
        Assert.Contains("Black_Pawn_d", Line(boards[0], "off the board:"));
        Assert.Contains("d6=- ", boards[1]);
        Assert.Contains("d5=Black_Pawn_d e5=White_Pawn_e", boards[1]);
    }

    [Fact]
    public void PromotionMakesTheSamePawnObjectAQueenAndUndoMakesItAPawnAgain()
    {
        using GameRun run = Replayed("a2a4", "b7b5", "a4b5", "a7a6", "b5a6", "b8c6", "a6a7", "a8b8");
        string output = run.Play("wait 3", "tap a7", "tap a8", "wait 2", "board", "screen",
            "press menu_undo", "wait 2", "screen", "tap a7", "board");

        List<string> boards = GameRun.After(output, "board");
        List<string> screens = GameRun.After(output, "screen");
        Assert.Contains("Move: Queen a8=Q", output);
        Assert.Contains("a8=White_Pawn_a", boards[0]);
        Assert.Contains("label \"5. a8=Q\"", screens[0]);
        // After the undo the pawn is back on a7 and moves as a pawn.
        Assert.DoesNotContain("a8=Q", screens[1]);
        Assert.Contains("a8=- b8=Black_Rook_W", boards[1]);
        Assert.Contains("a7=White_Pawn_a", boards[1]);
        Assert.Equal("selected squares: a8 b8", Line(boards[1], "selected squares:"));
    }

    [Fact]
    public void OnlyLegalTargetsAreOfferedAndAnIllegalTapMovesNothing()
    {
        // White is in check from the bishop on b4: the knight may only block, on c3 or d2.
        using GameRun run = Replayed("e2e4", "e7e5", "d2d3", "f8b4");
        string output = run.Play("wait 3", "tap b1", "board", "tap a3", "wait 1.5", "board");

        List<string> boards = GameRun.After(output, "board");
        Assert.Equal("selected squares: c3 d2", Line(boards[0], "selected squares:"));
        Assert.DoesNotContain("Move:", GameRun.After(output, "tap a3")[0] + GameRun.After(output, "wait 1.5")[0]);
        Assert.Contains("a3=-", boards[1]);
        Assert.Contains("b1=White_Knight_W", boards[1]);
    }

    [Fact]
    public void AHundredPliesWithoutCaptureOrPawnMoveEndInTheFiftyMoveDraw()
    {
        // Knight moves only, and no position three times (that would be a draw by repetition):
        // White's knight goes g1-f3 and back; Black's queen's knight goes b8-c6-b4-a6 and back,
        // and between its trips the king's knight steps on to a square it never left before.
        string[] trip = { "b8c6", "c6b4", "b4a6", "a6b4", "b4c6", "c6b8" };
        string[] path = { "g8h6", "h6f5", "f5d4", "d4e6", "e6g5", "g5e4", "e4d6" };
        List<string> moves = new List<string>();
        for (int i = 0; i < 50; i++)
        {
            moves.Add(i % 2 == 0 ? "g1f3" : "f3g1");
            moves.Add(i % 7 < 6 ? trip[i % 7] : path[i / 7]);
        }
        using GameRun run = Replayed(moves.ToArray());
        string output = run.Play("wait 5", "screen");

        string screen = GameRun.After(output, "screen")[0];
        Assert.Contains("label \"50. Ng1 Nc6\"", screen);
        Assert.Contains("window \"Game Result\"", screen);
        Assert.Contains("Draw by fifty-move rule.", screen);
    }

    // A run whose Autosave.chess holds a human-vs-human game of the given moves (UCI).
    static GameRun Replayed(params string[] moves)
    {
        GameRun run = new GameRun();
        run.SaveGame("Human", string.Join(" ", moves));
        return run;
    }

    static string Line(string text, string start)
    {
        return text.Split('\n').Select(line => line.Trim()).First(line => line.StartsWith(start));
    }
}
