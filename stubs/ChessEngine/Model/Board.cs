// Replacement of the chess model library (ChessEngine.Model): the live game's board. Files and
// ranks count 0 to 7 from a1.
using ChessEngine.Core;

namespace ChessEngine.Model
{
    public static class Board
    {
        // The square of a name like "e4", or null for a name that is no square.
        public static Square GetSquare(string name)
        {
            int index = Position.ParseSquare(name);
            return index < 0 ? null : Game.SquareAt(index);
        }

        public static Square GetSquare(int file, int rank)
        {
            return Game.SquareAt(rank * 16 + file);
        }

        // The piece on a square, or null when it is empty.
        public static Piece GetPiece(int file, int rank)
        {
            return GetSquare(file, rank).Piece;
        }
    }
}
