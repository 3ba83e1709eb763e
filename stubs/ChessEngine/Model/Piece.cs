// Replacement of the chess model library (ChessEngine.Model): one of the 32 pieces of the live game.
// A promoted pawn stays the same Piece (same IdentifierCode) with the new Name.
using System.Collections.Generic;
using ChessEngine.Core;

namespace ChessEngine.Model
{
    public class Piece
    {
        // Codes below 16 are White's; 4 and 20 are the kings.
        public enum PieceIdentifierCodes
        {
            WhiteQueensRook, WhiteQueensKnight, WhiteQueensBishop, WhiteQueen,
            WhiteKing, WhiteKingsBishop, WhiteKingsKnight, WhiteKingsRook,
            WhitePawn1, WhitePawn2, WhitePawn3, WhitePawn4, WhitePawn5, WhitePawn6, WhitePawn7, WhitePawn8,
            BlackQueensRook, BlackQueensKnight, BlackQueensBishop, BlackQueen,
            BlackKing, BlackKingsBishop, BlackKingsKnight, BlackKingsRook,
            BlackPawn1, BlackPawn2, BlackPawn3, BlackPawn4, BlackPawn5, BlackPawn6, BlackPawn7, BlackPawn8
        }

        // In the order of the rules core's kinds (Pawn = 1 ... King = 6).
        public enum PieceNames
        {
            Pawn, Knight, Bishop, Rook, Queen, King
        }

        readonly int id;

        internal Piece(int id)
        {
            this.id = id;
        }

        public PieceIdentifierCodes IdentifierCode
        {
            get { return (PieceIdentifierCodes)id; }
        }

        public PieceNames Name
        {
            get { lock (Game.Sync) return (PieceNames)(Game.Live.Kind[id] - 1); }
        }

        public Player Player
        {
            get { return id < 16 ? Game.PlayerWhite : Game.PlayerBlack; }
        }

        public bool HasBeenPromoted
        {
            get
            {
                lock (Game.Sync)
                    return Position.HomeKind[id] == Position.Pawn && Game.Live.Kind[id] != Position.Pawn;
            }
        }

        // False once captured.
        public bool IsInPlay
        {
            get { lock (Game.Sync) return Game.Live.At[id] >= 0; }
        }

        // Adds this piece's legal moves, none when it is not its side's turn.
        public void GenerateLegalMoves(Moves moves)
        {
            foreach (Move move in Game.LegalMoves())
                if (move.Piece == this)
                    moves.Add(move);
        }
    }
}
