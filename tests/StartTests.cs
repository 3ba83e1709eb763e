/*
 * A fresh run with no saved files writes Options.chess with human White, computer Black and the
 * Mouse engine, opens on the Level 2 window and shows the start position.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartWritesTheDefaultOptionsAndBeginsLevelTwo()
    {
        using GameRun run = new GameRun();
        string output = run.Play("wait 1.5", "screen", "board");

        string options = File.ReadAllText(run.PathOf("Options.chess"));
        Assert.Contains("WhitePlayer=\"Human\"", options);
        Assert.Contains("BlackPlayer=\"Computer\"", options);
        Assert.Contains("Engine=\"Mouse\"", options);
        Assert.Contains("window \"Level 2\"", GameRun.After(output, "screen")[0]);
        Assert.Contains("e2=White_Pawn_e", GameRun.After(output, "board")[0]);
    }
}
