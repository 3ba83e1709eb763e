// Replacement of the chess model library (ChessEngine.Model): one of the live game's 64 squares.
using ChessEngine.Core;

namespace ChessEngine.Model
{
    public class Square
    {
        internal readonly int Index;    // the 0x88 square of the rules core

        internal Square(int index)
        {
            Index = index;
            Name = Position.SquareName(index);
            bool dark = ((index >> 4) + (index & 7)) % 2 == 0;
            Colour = dark ? Player.PlayerColourNames.Black : Player.PlayerColourNames.White;
        }

        public string Name { get; private set; }

        // a1 is dark.
        public Player.PlayerColourNames Colour { get; private set; }

        // The piece standing here, or null.
        public Piece Piece
        {
            get
            {
                lock (Game.Sync)
                {
                    int id = Game.Live.Board[Index];
                    return id < 0 ? null : Game.Pieces[id];
                }
            }
        }
    }
}
