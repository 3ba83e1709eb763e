using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// What the online game does with a bad peer, no peer, and no player to sign in.
public class OnlineErrorTests
{
    static readonly string[] StartOnline = { "wait 1", "press menu_main", "wait 1", "press Online Game" };

    [Fact]
    public void MoveMessagesThatAreNoLegalMoveOfThePeerAreIgnored()
    {
        // The test is the other copy: it waits on the room's port, so the game meets it and
        // plays Black, and the test White.
        using GameRun run = new GameRun();
        run.Settings["PLAY_GAMES_PLAYER"] = "Ann";
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(run.Settings["PLAY_GAMES_ROOM_PORT"]));
        listener.Start();
        Process game = run.Start(StartOnline.Concat(new[] { "wait 3", "board" }).ToArray());
        string output = null;
        try
        {
            Assert.True(listener.Server.Poll(20000000, SelectMode.SelectRead), "the game did not come to the room");
            using TcpClient peer = listener.AcceptTcpClient();
            peer.ReceiveTimeout = 20000;
            BinaryWriter send = new BinaryWriter(peer.GetStream());
            BinaryReader read = new BinaryReader(peer.GetStream());
            // The room link: hellos (kind 0, id, name, avatar), then data frames (kind 1,
            // reliable, byte count, bytes). The game's first message is its name (type 1).
            send.Write((byte)0);
            send.Write("pBob");
            send.Write("Bob");
            send.Write("");
            Assert.Equal(0, read.ReadByte());
            read.ReadString();
            Assert.Equal("Ann", read.ReadString());
            read.ReadString();
            Assert.Equal(1, read.ReadByte());
            read.ReadBoolean();
            Assert.Equal(1, read.ReadBytes(read.ReadInt32())[0]);
            // The name, then moves (type 2, from and to squares): too short, a target the pawn
            // can't reach, the game's own piece, the good one, and one out of turn.
            foreach (string message in new[] { "\u0001Bob", "\u0002e2e", "\u0002e2e5", "\u0002e7e5", "\u0002g1f3", "\u0002d2d4" })
            {
                byte[] data = Encoding.UTF8.GetBytes(message);
                send.Write((byte)1);
                send.Write(true);
                send.Write(data.Length);
                send.Write(data);
            }
            send.Flush();
        }
        finally
        {
            output = GameRun.Finish(game);
            listener.Stop();
        }

        Assert.Equal(new[] { "Move: Knight Nf3" }, Regex.Matches(output, "Move: .*").Select(m => m.Value.Trim()));
        Assert.Contains("f3=White_Knight_B g3=-", GameRun.After(output, "board")[0]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void WithNoPeerTheRoomIsTriedThreeTimesThenTheLobbySaysSo()
    {
        using GameRun run = new GameRun();
        run.Settings["PLAY_GAMES_PLAYER"] = "Ann";
        run.Settings["PLAY_GAMES_ROOM_WAIT"] = "1";
        string output = run.Play(StartOnline.Concat(new[] { "wait 5", "screen" }).ToArray());

        Assert.Equal(3, Regex.Matches(output, "no peer came within 1 s").Count);
        string screen = GameRun.After(output, "screen")[0];
        Assert.Contains("Something goes wrong.", screen);
        Assert.Contains("button \"Start an Online Game\"", screen);
    }

    [Fact]
    public void WithNoPlayerNameTheLobbySaysNotSignedIn()
    {
        using GameRun run = new GameRun();
        string output = run.Play(StartOnline.Concat(new[] { "wait 1.5", "screen" }).ToArray());

        string screen = GameRun.After(output, "screen")[0];
        Assert.Contains("\"You are not signed in.", screen);
        Assert.Contains("button \"Sign in\"", screen);
        Assert.DoesNotContain("waiting for a peer", output);
    }
}
