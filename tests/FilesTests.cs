using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// Files the game reads at start that it can't use: it starts with the defaults. (A missing
// Options.chess is the first start, StartTests.)
public class FilesTests
{
    [Fact]
    public void UnreadableOptionsAreRewrittenWithTheDefaults()
    {
        // An empty file is no XML (as any broken XML: the same path); the malformed one is XML
        // with values that are not the defaults, but not the game's Setup element.
        using GameRun empty = new GameRun();
        using GameRun malformed = new GameRun();
        File.WriteAllText(empty.PathOf("Options.chess"), "");
        File.WriteAllText(malformed.PathOf("Options.chess"),
            "<Options Camera=\"3\" WhitePlayer=\"Computer\" BlackPlayer=\"Human\" Engine=\"Dolphin\" />");
        GameRun[] runs = { empty, malformed };
        Process[] games = runs.Select(run => run.Start("wait 1.5", "screen", "camera")).ToArray();
        string[] outputs = games.Select(GameRun.Finish).ToArray();

        for (int i = 0; i < runs.Length; i++)
        {
            string options = File.ReadAllText(runs[i].PathOf("Options.chess"));
            Assert.StartsWith("<Setup ", options);
            Assert.Contains("Camera=\"1\"", options);
            Assert.Contains("WhitePlayer=\"Human\" BlackPlayer=\"Computer\" Engine=\"Mouse\"", options);
            Assert.StartsWith("camera 1 ", GameRun.After(outputs[i], "camera")[0]);
            Assert.Contains("window \"Level 2\"", GameRun.After(outputs[i], "screen")[0]);
        }
    }

    [Fact]
    public void ACorruptAutosaveStartsANewLevelTwoGameAgainstTheComputer()
    {
        // Good settings and a good move first, then a move that is no move: none of it is taken.
        using GameRun run = new GameRun();
        File.WriteAllText(run.PathOf("Autosave.chess"),
            "DifficultyLevel=5\nWhiteIntellegence=Human\nBlackIntellegence=Human\nMove=e2e4 1000\nMove=e7e9 1000\n");
        string output = run.Play("wait 1.5", "screen", "board");

        Assert.Contains("window \"Level 2\"", GameRun.After(output, "screen")[0]);
        Assert.Contains("e2=White_Pawn_e", GameRun.After(output, "board")[0]);
        string autosave = File.ReadAllText(run.PathOf("Autosave.chess"));
        Assert.Contains("DifficultyLevel=2", autosave);
        Assert.Contains("WhiteIntellegence=Human", autosave);
        Assert.Contains("BlackIntellegence=Computer", autosave);
        Assert.DoesNotContain("\nMove=", autosave);
    }
}
