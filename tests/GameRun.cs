using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

// Starts the game as a user does, through the example (the host), with a command script, its own
// HOME (where it writes Options.chess and Autosave.chess) and its own room port, and gives back
// what it printed.
sealed class GameRun : IDisposable
{
    public readonly string Home = Path.Combine(Path.GetTempPath(), "chess-tests", Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

    public GameRun()
    {
        Directory.CreateDirectory(Home);
        Settings["PLAY_GAMES_ROOM_PORT"] = FreePort().ToString();
        Settings["PLAY_GAMES_PLAYER"] = "";
    }

    public string PathOf(string file)
    {
        return Path.Combine(Home, file);
    }

    // A saved game for the next start: White human, Black as given, then the moves (UCI, separated
    // by spaces), each with a clock of one second.
    public void SaveGame(string black, string moves)
    {
        File.WriteAllLines(PathOf("Autosave.chess"), new[] { "WhiteIntellegence=Human", "BlackIntellegence=" + black }
            .Concat(moves.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(move => "Move=" + move + " 1000")));
    }

    // Starts the game on the script; Finish waits for it to end and gives its output.
    public Process Start(params string[] script)
    {
        string host = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH");
        ProcessStartInfo start = new ProcessStartInfo(string.IsNullOrEmpty(host) ? "dotnet" : host)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = Home
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.Environment["HOME"] = Home;
        start.Environment.Remove("XDG_DOCUMENTS_DIR");
        foreach (KeyValuePair<string, string> setting in Settings)
        {
            start.Environment[setting.Key] = setting.Value;
        }
        Process game = Process.Start(start);
        game.StandardInput.Write(string.Join("\n", script) + "\n");
        game.StandardInput.Close();
        return game;
    }

    public static string Finish(Process game)
    {
        System.Threading.Tasks.Task<string> output = game.StandardOutput.ReadToEndAsync();
        System.Threading.Tasks.Task<string> errors = game.StandardError.ReadToEndAsync();
        bool ended = game.WaitForExit(180000);
        if (!ended)
        {
            game.Kill(true);
        }
        Assert.True(ended, "the game did not end:\n" + output.Result);
        return output.Result + errors.Result;
    }

    // Runs the game on the script to its end and gives what it printed.
    public string Play(params string[] script)
    {
        return Finish(Start(script));
    }

    // What the game printed after each time the given command was read, up to the next command.
    public static List<string> After(string output, string command)
    {
        List<string> parts = new List<string>();
        string[] chunks = ("\n" + output).Split("\n> ");
        foreach (string chunk in chunks.Skip(1))
        {
            int end = chunk.IndexOf('\n');
            if ((end < 0 ? chunk : chunk.Substring(0, end)) == command)
            {
                parts.Add(end < 0 ? "" : chunk.Substring(end + 1));
            }
        }
        return parts;
    }

    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        try
        {
            Directory.Delete(Home, true);
        }
        catch (IOException)
        {
        }
    }
}
