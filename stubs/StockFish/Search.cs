// Stand-in of the Stockfish port (namespace StockFish): the search ChessManager starts with Uci.go,
// on a background thread, with the chess model replacement's search. Skill Level makes it search
// less deep; with Weakness "true" it draws its move among the best MultiPV moves.
using System;
using System.Threading;
using ChessEngine.Core;

namespace StockFish
{
    public static class Search
    {
        public static class Signals
        {
            // Set to end the running search; Uci.go clears it.
            public static volatile bool stop;
        }

        // UCI long algebraic ("e2e4", "e7e8q"), "(none)" when the side to move has no legal move.
        public static string BestMove { get; private set; } = string.Empty;

        public static event Action ThinkingBeginningEvent;
        public static event Action BoardPositionChanged;

        // The answer is raised only once 'returned' is set (at the end of Uci.go) and a little
        // after: ChessManager marks Stockfish as thinking after go returns, and only the
        // BoardPositionChanged handler clears that mark.
        internal static void Start(ChessEngine.Core.Position position, int depth, long movetime,
            ManualResetEventSlim returned)
        {
            Signals.stop = false;
            int skill = Engine.Options["Skill Level"].Number;
            int multiPV = Math.Max(1, Engine.Options["MultiPV"].Number);
            bool weakness = Engine.Options["Weakness"].Text == "true";
            int maxDepth = Math.Max(1, Math.Min(depth, 2 + skill / 3));
            new Thread(() =>
            {
                ThinkingBeginningEvent?.Invoke();
                var scored = new Searcher(() => Signals.stop).Run(position, maxDepth, movetime, weakness);
                int pick = weakness ? Random.Shared.Next(Math.Min(multiPV, scored.Count)) : 0;
                BestMove = scored.Count == 0 ? "(none)" : ChessEngine.Core.Position.Uci(scored[pick].Move);
                returned.Wait();
                Thread.Sleep(50);
                BoardPositionChanged?.Invoke();
            }) { IsBackground = true }.Start();
        }
    }
}
