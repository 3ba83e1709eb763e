// Stand-in of the Stockfish port (namespace StockFish): a position to search, kept apart from the
// live game, on the rules core of the chess model replacement.
using System;

namespace StockFish
{
    public class Position
    {
        internal readonly ChessEngine.Core.Position Core = new ChessEngine.Core.Position();

        // chess960 and thread are taken as given and not used.
        public Position(string fen, int chess960, Engine.MainThread thread)
        {
            if (!Core.SetFen(fen))
                throw new ArgumentException("Not a FEN position: " + fen);
        }
    }
}
