// Replacement of the chess model library (ChessEngine.Model): a list of moves, as the game's history
// and redo list and as what Piece.GenerateLegalMoves fills.
using System.Collections;
using System.Collections.Generic;

namespace ChessEngine.Model
{
    public class Moves : IEnumerable<Move>
    {
        readonly List<Move> list = new List<Move>();

        public Move this[int index]
        {
            get { return list[index]; }
        }

        public int Count
        {
            get { return list.Count; }
        }

        // The last move, null when there is none.
        public Move Last
        {
            get { return list.Count == 0 ? null : list[list.Count - 1]; }
        }

        internal void Add(Move move)
        {
            list.Add(move);
        }

        internal void RemoveLast()
        {
            list.RemoveAt(list.Count - 1);
        }

        internal void Clear()
        {
            list.Clear();
        }

        // Enumerates a copy: a brain adds to the history from its own thread.
        public IEnumerator<Move> GetEnumerator()
        {
            return ((IEnumerable<Move>)list.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
