/*
 * Covers four things: the interstitial after a result, replaying the autosave, quitting, and the
 * speaker. Some tests call Play twice on one GameRun, so the second run starts from the files the
 * first run wrote. Asserts read the text After returns for each script step.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

// The interstitial after a result, the autosaved game, quitting and the sound.
public class SessionTests
{
    [Fact]
    public void InterstitialIsShownAfterAResult()
    {
        using GameRun run = new GameRun();
        run.SaveGame("Human", "f2f3 e7e5 g2g4");
        // Fool's mate: 1. f3 e5 2. g4 Qh4#. The ad must be absent from the output after the
        // opening wait and present after the wait that follows the mate.
        string output = run.Play("wait 3", "tap d8", "tap h4", "wait 4");

        Assert.DoesNotContain("Ads: interstitial shown", GameRun.After(output, "wait 3")[0]);
        Assert.Contains("Ads: interstitial shown", GameRun.After(output, "wait 4")[0]);
    }

    [Fact]
    public void SavedGameIsReplayedOnTheBoardAtTheNextStart()
    {
        using GameRun run = new GameRun();
        string first = run.Play("wait 1.5", "tap e2", "tap e4", "wait 3", "board");
        string second = run.Play("wait 3", "board", "screen");

        string played = GameRun.After(first, "board")[0];
        string replayed = GameRun.After(second, "board")[0];
        Assert.Contains("e4=White_Pawn_e", played);
        // Only the dump text before "selected" is compared, so selection state is left out of the
        // match.
        Assert.Equal(played.Substring(0, played.IndexOf("selected")), replayed.Substring(0, replayed.IndexOf("selected")));
        Assert.Contains("label \"1. e4 ", GameRun.After(second, "screen")[0]);
    }

    [Fact]
    public void EscapeSavesAndQuitsAndTheExitDialogsNoClosesItAndYesQuits()
    {
        using GameRun run = new GameRun();
        // Jump is changed in the options window, which saves only when it closes.
        string escaped = run.Play("wait 1.5", "press menu_main", "wait 1", "press Options", "wait 1", "press Jump",
            "key escape", "wait 3", "screen");
        Assert.Contains("Jump=\"false\"", File.ReadAllText(run.PathOf("Options.chess")));
        // The list is expected to be empty because escape ends the run before its screen step.
        Assert.Empty(GameRun.After(escaped, "screen"));

        string output = run.Play("wait 1.5", "press menu_exit", "wait 1", "screen", "press No", "wait 1", "screen",
            "press menu_exit", "wait 1", "press Yes", "wait 3", "screen");
        List<string> screens = GameRun.After(output, "screen");
        // Three screen steps but two outputs: No keeps the game running, while Yes quits before
        // the last dump.
        Assert.Equal(2, screens.Count);
        Assert.Contains("box \"Do you want to leave the game?\"", screens[0]);
        Assert.DoesNotContain("leave the game", screens[1]);
    }

    [Fact]
    public void SpeakerCyclesTheVolumeAndItsSprite()
    {
        using GameRun run = new GameRun();
        // A menu bar button plays the menus' sound at the volume the speaker set.
        List<string> script = new List<string> { "wait 1.5" };
        for (int i = 0; i < 4; i++)
        {
            script.AddRange(new[] { "press speaker", "press menu_custom_chess", "screen" });
        }
        string output = run.Play(script.ToArray());

        List<string> sounds = GameRun.After(output, "press menu_custom_chess");
        List<string> screens = GameRun.After(output, "screen");
        string[] volumes = { "0", "0.333", "0.666", "0.999" };
        string[] sprites = { "speaker_off", "speaker_low", "speaker_medium", "speaker_full" };
        for (int i = 0; i < 4; i++)
        {
            // Assert.Contains on the split lines needs one whole line to match exactly. Starting
            // from the first press, the volumes go 0, 0.333, 0.666, 0.999, each paired with the
            // sprite of the same index.
            Assert.Contains("Audio: Menus plays at volume " + volumes[i], sounds[i].Split('\n'));
            Assert.Contains("speaker [" + sprites[i] + "]", screens[i]);
        }
    }
}
