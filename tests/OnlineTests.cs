/*
 * Runs two copies of the game at once, named Ann and Bob and given the same room port. Ann's copy
 * starts a second before Bob's, and both are waited on before anything is checked. Each copy's
 * first screen must show the pairing, and the boards must show both moves. Ann's script outlasts
 * Bob's, so she is still running when he makes his move and prints his board.
 */
using System.Diagnostics;
using System.Threading;
using Xunit;

// Two running copies sign in, meet in a room on 127.0.0.1 and play each other.
public class OnlineTests
{
    [Fact]
    public void TwoCopiesMeetSeeEachOthersNamesAndMovesCrossBothWays()
    {
        using GameRun ann = new GameRun();
        using GameRun bob = new GameRun();
        ann.Settings["PLAY_GAMES_PLAYER"] = "Ann";
        bob.Settings["PLAY_GAMES_PLAYER"] = "Bob";
        bob.Settings["PLAY_GAMES_ROOM_PORT"] = ann.Settings["PLAY_GAMES_ROOM_PORT"];

        // Ann plays White and stays until Bob has seen his own move.
        Process white = ann.Start("wait 1.5", "press menu_main", "wait 1", "press Online Game", "wait 4", "screen",
            "tap e2", "tap e4", "wait 6", "board", "wait 3");
        Thread.Sleep(1000);
        Process black = bob.Start("wait 1.5", "press menu_main", "wait 1", "press Online Game", "wait 4", "screen",
            "wait 3", "tap e7", "tap e5", "wait 3", "board");
        string annOutput = GameRun.Finish(white);
        string bobOutput = GameRun.Finish(black);

        Assert.Contains("label \"Ann vs Bob\"", GameRun.After(annOutput, "screen")[0]);
        Assert.Contains("label \"Ann vs Bob\"", GameRun.After(bobOutput, "screen")[0]);
        // Ann's board holds Black's e5, so Bob's move reached her copy.
        Assert.Contains("e5=Black_Pawn_e", GameRun.After(annOutput, "board")[0]);
        Assert.Contains("e4=White_Pawn_e", GameRun.After(bobOutput, "board")[0]);
        Assert.Contains("e5=Black_Pawn_e", GameRun.After(bobOutput, "board")[0]);
    }
}
