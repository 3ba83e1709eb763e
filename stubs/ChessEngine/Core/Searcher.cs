// Replacement of the chess model library: the search (internal) that the brain and the Stockfish
// stand-in use. Iterative deepening alpha-beta with a capture search, on material and simple piece
// placement, captures first.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ChessEngine.Core
{
    internal sealed class Searcher
    {
        public const int Infinity = 1000000, Mate = 100000;
        const int MaxPly = 100;
        static readonly int[] Value = { 0, 100, 320, 330, 500, 900, 0 };

        readonly List<int>[] lists = new List<int>[MaxPly + 1];
        readonly Stopwatch clock = new Stopwatch();
        readonly Func<bool> stopRequested;
        volatile bool stopped;
        bool canAbort, aborted;
        long budgetMs;
        int nodes;
        Position pos;

        // Raised after each completed depth.
        public event Action DepthCompleted;

        // stopRequested (may be null) is polled as the search goes, like Stop().
        public Searcher(Func<bool> stopRequested)
        {
            this.stopRequested = stopRequested;
            for (int i = 0; i <= MaxPly; i++)
                lists[i] = new List<int>();
        }

        public void Stop()
        {
            stopped = true;
        }

        // Searches the position (callers pass a copy; it is left as it was) up to maxDepth plies
        // and within timeMs, or until stopped; depth 1 always completes. Returns the legal moves
        // with their scores at the last completed depth, best first. Only the best score is exact
        // unless allScores, which searches every root move with a full window.
        public List<(int Move, int Score)> Run(Position position, int maxDepth, long timeMs, bool allScores)
        {
            pos = position;
            budgetMs = timeMs;
            clock.Restart();
            var done = position.LegalMoves().Select(m => (Move: m, Score: 0)).ToList();
            for (int depth = 1; depth <= Math.Max(1, maxDepth) && done.Count > 0; depth++)
            {
                canAbort = depth > 1;
                if (canAbort && ShouldStop())
                    break;
                var scored = new List<(int Move, int Score)>();
                int alpha = -Infinity;
                foreach (var root in done)
                {
                    pos.Make(root.Move);
                    int score = -AlphaBeta(depth - 1, -Infinity, allScores ? Infinity : -alpha, 1);
                    pos.Unmake();
                    if (aborted)
                        break;
                    scored.Add((root.Move, score));
                    alpha = Math.Max(alpha, score);
                }
                if (aborted)
                    break;
                done = scored.OrderByDescending(s => s.Score).ToList();
                DepthCompleted?.Invoke();
                if (Math.Abs(done[0].Score) >= Mate - MaxPly)
                    break;
            }
            return done;
        }

        bool ShouldStop()
        {
            return stopped || (stopRequested != null && stopRequested()) || clock.ElapsedMilliseconds >= budgetMs;
        }

        bool Poll()
        {
            if (canAbort && !aborted && (++nodes & 1023) == 0 && ShouldStop())
                aborted = true;
            return aborted;
        }

        int AlphaBeta(int depth, int alpha, int beta, int ply)
        {
            bool inCheck = pos.InCheck();
            // A side in check is searched one ply more, so mates at the horizon are seen.
            if ((depth <= 0 && !inCheck) || ply >= MaxPly)
                return Quiesce(alpha, beta, ply);
            if (Poll())
                return 0;
            int legal = 0;
            foreach (int move in Ordered(ply, false))
            {
                pos.Make(move);
                if (pos.LeftInCheck())
                {
                    pos.Unmake();
                    continue;
                }
                legal++;
                int score = -AlphaBeta(depth - 1, -beta, -alpha, ply + 1);
                pos.Unmake();
                if (aborted)
                    return 0;
                if (score >= beta)
                    return beta;
                alpha = Math.Max(alpha, score);
            }
            if (legal == 0)
                return inCheck ? -Mate + ply : 0;
            return alpha;
        }

        int Quiesce(int alpha, int beta, int ply)
        {
            if (Poll())
                return 0;
            int standPat = Evaluate();
            if (ply >= MaxPly || standPat >= beta)
                return Math.Min(standPat, beta);
            alpha = Math.Max(alpha, standPat);
            foreach (int move in Ordered(ply, true))
            {
                pos.Make(move);
                if (pos.LeftInCheck())
                {
                    pos.Unmake();
                    continue;
                }
                int score = -Quiesce(-beta, -alpha, ply + 1);
                pos.Unmake();
                if (aborted)
                    return 0;
                if (score >= beta)
                    return beta;
                alpha = Math.Max(alpha, score);
            }
            return alpha;
        }

        // The moves of this ply, captures first (most valuable victim, least valuable attacker).
        List<int> Ordered(int ply, bool capturesOnly)
        {
            List<int> moves = lists[ply];
            moves.Clear();
            pos.Generate(moves, capturesOnly);
            moves.Sort((a, b) => OrderKey(b) - OrderKey(a));
            return moves;
        }

        int OrderKey(int move)
        {
            int victim = pos.Board[Position.To(move)];
            int key = Position.Promo(move) * 100;
            if (victim >= 0)
                key += 1000 + pos.Kind[victim] * 10 - pos.Kind[pos.Board[Position.From(move)]];
            else if (Position.Flag(move) == Position.FlagEnPassant)
                key += 1009;
            return key;
        }

        // Material and placement, from the side to move's point of view.
        int Evaluate()
        {
            int score = 0;
            for (int id = 0; id < 32; id++)
            {
                int sq = pos.At[id];
                if (sq < 0)
                    continue;
                int kind = pos.Kind[id];
                int file = sq & 7, rank = id < 16 ? sq >> 4 : 7 - (sq >> 4);
                int centre = Math.Min(file, 7 - file) + Math.Min(rank, 7 - rank);
                int value = Value[kind] + Placement(kind, file, rank, centre);
                score += id < 16 ? value : -value;
            }
            return pos.Side == 0 ? score : -score;
        }

        // rank counts from the piece's own side; centre is 0 in a corner to 6 in the middle.
        static int Placement(int kind, int file, int rank, int centre)
        {
            switch (kind)
            {
                case Position.Pawn:
                    return rank * 6 + ((file == 3 || file == 4) && rank >= 3 ? 10 : 0);
                case Position.Knight:
                    return centre * 6 - 15;
                case Position.Bishop:
                    return centre * 3;
                case Position.Rook:
                    return rank == 6 ? 15 : 0;
                case Position.Queen:
                    return centre;
                default:
                    return rank == 0 ? (file <= 2 || file >= 6 ? 20 : 0) : -10 * rank;
            }
        }
    }
}
