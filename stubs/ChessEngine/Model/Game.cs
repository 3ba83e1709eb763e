// Replacement of the chess model library (ChessEngine.Model): the game, the live face over one rules
// core Position. Settings, players, moves, undo, the computer's turn, the players' clocks and the
// autosave to BackupGamePath that LoadBackup reads back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using ChessEngine.Core;
using ChessEngine.Model.AI;

namespace ChessEngine.Model
{
    public static class Game
    {
        public delegate void GameEvent();

        // Raised after every move played (and after each move LoadBackup replays).
        public static event GameEvent BoardPositionChanged;

        public static int DifficultyLevel { get; set; } = 2;
        public static int MaximumSearchDepth { get; set; } = 2;
        public static bool EnablePondering { get; set; }
        public static int ClockMaxMoves { get; set; } = 120;
        public static TimeSpan ClockTime { get; set; } = TimeSpan.FromMinutes(4);
        public static TimeSpan ClockIncrementPerMove { get; set; }
        public static TimeSpan ClockFixedTimePerMove { get; set; }
        public static bool UseRandomOpeningMoves { get; set; } = true;
        public static string BackupGamePath { get; set; }

        public static Player PlayerWhite { get; } = new Player(Player.PlayerColourNames.White);
        public static Player PlayerBlack { get; } = new Player(Player.PlayerColourNames.Black)
        {
            Intellegence = Player.PlayerIntellegenceNames.Computer
        };
        public static Moves MoveHistory { get; } = new Moves();
        public static Moves MoveRedoList { get; } = new Moves();

        // One lock over the live game: brains play their moves from their own threads.
        internal static readonly object Sync = new object();
        internal static readonly Position Live = new Position();
        internal static readonly Piece[] Pieces = new Piece[32];        // by identifier code
        static readonly Square[] squares = new Square[64];              // rank * 8 + file
        // The position key after each ply from the start, for the repetition rule.
        static readonly List<string> keys = new List<string>();
        // Runs from the moment the turn passed to the player to move.
        static readonly Stopwatch turnClock = new Stopwatch();

        static Game()
        {
            for (int i = 0; i < 32; i++)
                Pieces[i] = new Piece(i);
            for (int i = 0; i < 64; i++)
                squares[i] = new Square((i >> 3) * 16 + (i & 7));
            Reset();
        }

        public static Player PlayerToPlay
        {
            get { lock (Sync) return Live.Side == 0 ? PlayerWhite : PlayerBlack; }
        }

        internal static Square SquareAt(int index)
        {
            return squares[(index >> 4) * 8 + (index & 7)];
        }

        // The legal moves of the side to move.
        internal static List<Move> LegalMoves()
        {
            var moves = new List<Move>();
            lock (Sync)
                foreach (int code in Live.LegalMoves())
                    moves.Add(Move.Create(code));
            return moves;
        }

        // Starts a game from the standard position.
        public static void New()
        {
            lock (Sync)
            {
                StopSearches();
                Reset();
                Save();
            }
        }

        // Plays a move that Piece.GenerateLegalMoves gave; null (and nothing done) when it is not a
        // legal move of the side to move.
        public static Move MakeAMove(Move.MoveNames name, Piece piece, Square to)
        {
            Move played = null;
            lock (Sync)
            {
                foreach (Move move in LegalMoves())
                    if (move.Name == name && move.Piece == piece && move.To == to)
                        played = move;
                if (played == null)
                    return null;
                StopSearches();
                Play(played, null);
                Save();
            }
            BoardPositionChanged?.Invoke();
            return played;
        }

        // Takes the last move back into MoveRedoList.
        public static void UndoMove()
        {
            lock (Sync)
            {
                StopSearches();
                Move move = MoveHistory.Last;
                if (move == null)
                    return;
                MoveHistory.RemoveLast();
                Live.Unmake();
                keys.RemoveAt(keys.Count - 1);
                PlayerToPlay.Clock = move.ClockBefore;
                turnClock.Restart();
                UpdateStatus();
                MoveRedoList.Add(move);
                Save();
            }
        }

        // Lets the player to move's brain find and play a move on a background thread.
        public static void Think()
        {
            lock (Sync)
            {
                Brain brain = PlayerToPlay.Brain;
                if (brain.IsThinking || Live.LegalMoves().Count == 0)
                    return;
                TimeSpan budget = ClockFixedTimePerMove > TimeSpan.Zero
                    ? ClockFixedTimePerMove : ClockTime / Math.Max(1, ClockMaxMoves);
                brain.Start(Live.Clone(), MaximumSearchDepth, (long)budget.TotalMilliseconds,
                    UseRandomOpeningMoves && MoveHistory.Count < 4);
            }
        }

        // A brain's move, dropped when its search was ended by New, UndoMove, LoadBackup or a move.
        internal static void PlayFromBrain(Brain brain, Searcher search, int code)
        {
            lock (Sync)
            {
                if (!brain.IsRunning(search))
                    return;
                Play(Move.Create(code), null);
                brain.Finished();
                Save();
            }
            BoardPositionChanged?.Invoke();
        }

        static void StopSearches()
        {
            PlayerWhite.Brain.Drop();
            PlayerBlack.Brain.Drop();
        }

        static void Reset()
        {
            Live.SetFen(Position.StartFen);
            MoveHistory.Clear();
            MoveRedoList.Clear();
            keys.Clear();
            keys.Add(Live.Key());
            PlayerWhite.Clock = TimeSpan.Zero;
            PlayerBlack.Clock = TimeSpan.Zero;
            turnClock.Restart();
            UpdateStatus();
        }

        // Plays a legal move; the mover's clock becomes timeStamp, or goes on by the turn's time.
        static void Play(Move move, TimeSpan? timeStamp)
        {
            Player mover = PlayerToPlay;
            move.Description = Live.San(move.Code);
            move.MoveNo = MoveHistory.Count / 2 + 1;
            move.ClockBefore = mover.Clock;
            mover.Clock = timeStamp ?? mover.Clock + turnClock.Elapsed;
            move.TimeStamp = mover.Clock;
            Live.Make(move.Code);
            turnClock.Restart();
            string key = Live.Key();
            keys.Add(key);
            // The third time (or more) this position occurs.
            move.IsThreeMoveRepetition = keys.FindAll(k => k == key).Count >= 3;
            move.IsFiftyMoveDraw = Live.HalfMoves >= 100;
            UpdateStatus();
            move.Status = mover.Status;
            move.EnemyStatus = PlayerToPlay.Status;
            MoveHistory.Add(move);
            MoveRedoList.Clear();
        }

        static void UpdateStatus()
        {
            Player toPlay = PlayerToPlay;
            bool check = Live.InCheck(), canMove = Live.LegalMoves().Count > 0;
            if (canMove)
                toPlay.Status = check ? Player.PlayerStatusNames.InCheck : Player.PlayerStatusNames.Normal;
            else
                toPlay.Status = check ? Player.PlayerStatusNames.InCheckMate : Player.PlayerStatusNames.InStalemate;
            (toPlay == PlayerWhite ? PlayerBlack : PlayerWhite).Status = Player.PlayerStatusNames.Normal;
        }

        // Writes the settings, then each move in UCI with its TimeStamp in milliseconds, e.g.
        // "Move=e2e4 1500". Write errors are ignored.
        static void Save()
        {
            if (string.IsNullOrEmpty(BackupGamePath))
                return;
            var text = new StringBuilder();
            text.AppendLine("DifficultyLevel=" + DifficultyLevel);
            text.AppendLine("MaximumSearchDepth=" + MaximumSearchDepth);
            text.AppendLine("EnablePondering=" + EnablePondering);
            text.AppendLine("ClockMaxMoves=" + ClockMaxMoves);
            text.AppendLine("ClockTime=" + Milliseconds(ClockTime));
            text.AppendLine("ClockIncrementPerMove=" + Milliseconds(ClockIncrementPerMove));
            text.AppendLine("ClockFixedTimePerMove=" + Milliseconds(ClockFixedTimePerMove));
            text.AppendLine("UseRandomOpeningMoves=" + UseRandomOpeningMoves);
            text.AppendLine("WhiteIntellegence=" + PlayerWhite.Intellegence);
            text.AppendLine("BlackIntellegence=" + PlayerBlack.Intellegence);
            foreach (Move move in MoveHistory)
                text.AppendLine("Move=" + Position.Uci(move.Code) + " " + Milliseconds(move.TimeStamp));
            try
            {
                File.WriteAllText(BackupGamePath, text.ToString());
            }
            catch (Exception)
            {
            }
        }

        static string Milliseconds(TimeSpan time)
        {
            return ((long)time.TotalMilliseconds).ToString();
        }

        // Restores the game Save wrote: the settings, then each move replayed from the standard
        // position, one BoardPositionChanged per move. False, with nothing changed, when there is no
        // file, it can't be read, a line is malformed or a move is not legal.
        public static bool LoadBackup()
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(BackupGamePath);
            }
            catch (Exception)
            {
                return false;
            }
            // A setting the file lacks keeps its value.
            int level = DifficultyLevel, depth = MaximumSearchDepth, maxMoves = ClockMaxMoves;
            long time = (long)ClockTime.TotalMilliseconds;
            long increment = (long)ClockIncrementPerMove.TotalMilliseconds;
            long fixedTime = (long)ClockFixedTimePerMove.TotalMilliseconds;
            bool pondering = EnablePondering, random = UseRandomOpeningMoves;
            Player.PlayerIntellegenceNames white = PlayerWhite.Intellegence, black = PlayerBlack.Intellegence;
            var moves = new List<string>();
            var timeStamps = new List<TimeSpan>();
            var scratch = new Position();
            scratch.SetFen(Position.StartFen);
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                    continue;
                int equals = line.IndexOf('=');
                if (equals < 0)
                    return false;
                string value = line.Substring(equals + 1);
                bool ok;
                switch (line.Substring(0, equals))
                {
                    case "DifficultyLevel": ok = int.TryParse(value, out level); break;
                    case "MaximumSearchDepth": ok = int.TryParse(value, out depth); break;
                    case "EnablePondering": ok = bool.TryParse(value, out pondering); break;
                    case "ClockMaxMoves": ok = int.TryParse(value, out maxMoves); break;
                    case "ClockTime": ok = long.TryParse(value, out time); break;
                    case "ClockIncrementPerMove": ok = long.TryParse(value, out increment); break;
                    case "ClockFixedTimePerMove": ok = long.TryParse(value, out fixedTime); break;
                    case "UseRandomOpeningMoves": ok = bool.TryParse(value, out random); break;
                    case "WhiteIntellegence": ok = Enum.TryParse(value, out white) && Enum.IsDefined(white); break;
                    case "BlackIntellegence": ok = Enum.TryParse(value, out black) && Enum.IsDefined(black); break;
                    case "Move":
                        string[] parts = value.Split(' ');
                        long stamp = 0;
                        int code = parts.Length == 2 ? scratch.FindUci(parts[0]) : 0;
                        ok = code != 0 && long.TryParse(parts[1], out stamp) && stamp >= 0;
                        if (ok)
                        {
                            scratch.Make(code);
                            moves.Add(parts[0]);
                            timeStamps.Add(TimeSpan.FromMilliseconds(stamp));
                        }
                        break;
                    default: ok = false; break;
                }
                if (!ok)
                    return false;
            }
            lock (Sync)
            {
                StopSearches();
                DifficultyLevel = level;
                MaximumSearchDepth = depth;
                EnablePondering = pondering;
                ClockMaxMoves = maxMoves;
                ClockTime = TimeSpan.FromMilliseconds(time);
                ClockIncrementPerMove = TimeSpan.FromMilliseconds(increment);
                ClockFixedTimePerMove = TimeSpan.FromMilliseconds(fixedTime);
                UseRandomOpeningMoves = random;
                PlayerWhite.Intellegence = white;
                PlayerBlack.Intellegence = black;
                Reset();
            }
            for (int i = 0; i < moves.Count; i++)
            {
                lock (Sync)
                    Play(Move.Create(Live.FindUci(moves[i])), timeStamps[i]);
                BoardPositionChanged?.Invoke();
            }
            return true;
        }
    }
}
