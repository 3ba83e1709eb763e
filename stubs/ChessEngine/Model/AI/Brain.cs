// Replacement of the chess model library (ChessEngine.Model.AI): a player's computer brain. It
// searches a copy of the live position on a background thread and plays its move through the game.
using System.Threading;
using ChessEngine.Core;

namespace ChessEngine.Model.AI
{
    public class Brain
    {
        public delegate void BrainEvent();
        public event BrainEvent MoveConsideredEvent;
        public event BrainEvent ThinkingBeginningEvent;

        // The running search; null when not thinking.
        volatile Searcher search;

        internal Brain()
        {
        }

        // True from Game.Think until the move is in Game.MoveHistory (or the search is dropped).
        public bool IsThinking
        {
            get { return search != null; }
        }

        // Ends the search: the best move found so far is played.
        public void ForceImmediateMove()
        {
            Searcher running = search;
            if (running != null)
                running.Stop();
        }

        // Under Game.Sync. With randomOpening, a random one of the equally best moves is played.
        internal void Start(Position position, int maxDepth, long timeMs, bool randomOpening)
        {
            var running = new Searcher(null);
            running.DepthCompleted += () => MoveConsideredEvent?.Invoke();
            search = running;
            new Thread(() =>
            {
                ThinkingBeginningEvent?.Invoke();
                var scored = running.Run(position, maxDepth, timeMs, randomOpening);
                int equal = 1;
                while (randomOpening && equal < scored.Count && scored[equal].Score == scored[0].Score)
                    equal++;
                Game.PlayFromBrain(this, running, scored[System.Random.Shared.Next(equal)].Move);
            }) { IsBackground = true }.Start();
        }

        internal bool IsRunning(Searcher running)
        {
            return search == running;
        }

        // Under Game.Sync, once the move is in the history.
        internal void Finished()
        {
            search = null;
        }

        // Under Game.Sync: ends a running search whose move will not be played.
        internal void Drop()
        {
            Searcher running = search;
            search = null;
            if (running != null)
                running.Stop();
        }
    }
}
