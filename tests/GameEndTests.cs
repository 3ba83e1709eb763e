/*
 * Each test writes a saved game, and sometimes options, into the run's home, then plays a script
 * of taps and presses and reads the board and screen prints that follow. The last move of each
 * game is made by tapping, so the result window appears during the run. Each test then presses one
 * of the window's buttons and checks the board, the screen or the autosave that results.
 */
using System.IO;
using System.Linq;
using Xunit;

// The result window after a checkmate, a stalemate and a threefold repetition, and its
// New Game, Restart Level and Continue buttons.
public class GameEndTests
{
    // A human-vs-human game that doesn't turn the view, so taps can follow each other quickly.
    const string HumanGame = "<Setup BlackPlayer=\"Human\" CamAutoRotation=\"false\" />";

    [Fact]
    public void FoolsMateEndsTheGameAndNewGameStartsAnother()
    {
        using GameRun run = new GameRun();
        File.WriteAllText(run.PathOf("Options.chess"), HumanGame);
        run.SaveGame("Human", "f2f3 e7e5 g2g4");
        // Black's queen taps d8 then h4 on the saved f3, e5, g4: mate on the move after the three
        // saved ones.
        string output = run.Play("wait 3", "tap d8", "tap h4", "wait 3", "board", "screen", "press New Game", "wait 1.5", "board", "screen");

        string[] boards = GameRun.After(output, "board").ToArray();
        string[] screens = GameRun.After(output, "screen").ToArray();
        Assert.Contains("checkmate: White_King_B\n", boards[0]);
        Assert.Contains("window \"Game Result\"", screens[0]);
        Assert.Contains("box \"White is in checkmate. Player Black wins!\"", screens[0]);
        Assert.DoesNotContain("[menu_undo]", screens[0]);
        // Queen back on d8 and g4 empty show the board is at the start position after New Game.
        Assert.Contains("d8=Black_Queen_B ", boards[1]);
        Assert.Contains("g4=- ", boards[1]);
        Assert.DoesNotContain("Game Result", screens[1]);
        string autosave = File.ReadAllText(run.PathOf("Autosave.chess"));
        // New Game keeps the saved players but clears all moves from the autosave.
        Assert.Contains("BlackIntellegence=Human", autosave);
        Assert.DoesNotContain("\nMove=", autosave);
    }

    [Fact]
    public void StalematingTheComputerEndsTheGameAndRestartLevelBeginsItAgain()
    {
        using GameRun run = new GameRun();
        // The shortest known stalemate, but for White's last move, Qe6.
        run.SaveGame("Computer", "e2e3 a7a5 d1h5 a8a6 h5a5 h7h5 h2h4 a6h6 a5c7 f7f6 c7d7 e8f7 d7b7 d8d3 b7b8 d3h7 b8c8 f7g6");
        // With no Options file the defaults hold, so the game is Level 2, and SaveGame makes Black
        // the computer.
        string output = run.Play("wait 4", "tap c8", "tap e6", "wait 3", "screen", "press Restart Level", "wait 1.5", "board", "screen");

        string[] screens = GameRun.After(output, "screen").ToArray();
        Assert.Contains("box \"Black to move is in stalemate. No Players win!\"", screens[0]);
        Assert.Contains("button \"Restart Level 2 Human vs Computer\"", screens[0]);
        Assert.DoesNotContain("Game Result", screens[1]);
        Assert.Contains("window \"Level 2\"", screens[1]);
        string board = GameRun.After(output, "board")[0];
        // After Restart Level the queen is back on d1 and e6 is empty, so the board is at the
        // start again.
        Assert.Contains("d1=White_Queen_W ", board);
        Assert.Contains("e6=- ", board);
        Assert.DoesNotContain("\nMove=", File.ReadAllText(run.PathOf("Autosave.chess")));
    }

    [Fact]
    public void ThreefoldRepetitionOffersADrawAndContinueGoesOn()
    {
        using GameRun run = new GameRun();
        File.WriteAllText(run.PathOf("Options.chess"), HumanGame);
        // After these seven moves White's knight is on g1 and Black's on f6; the start position
        // has been seen twice.
        run.SaveGame("Human", "g1f3 g8f6 f3g1 f6g8 g1f3 g8f6 f3g1");
        // Ng8 brings back the start position a third time, and the draw shows at once.
        string output = run.Play("wait 3", "tap f6", "tap g8", "wait 3",
            "screen", "press Continue", "wait 1.5", "tap g1", "tap f3", "wait 2.5", "screen", "board");

        string[] screens = GameRun.After(output, "screen").ToArray();
        Assert.Contains("box \"Draw by threefold repetition. No Players win!\"", screens[0]);
        Assert.Contains("button \"Continue\"", screens[0]);
        Assert.DoesNotContain("Game Result", screens[1]);
        // The undo menu shows again once Continue has closed the result window.
        Assert.Contains("[menu_undo]", screens[1]);
        Assert.Contains("f3=White_Knight_B ", GameRun.After(output, "board")[0]);
    }
}
