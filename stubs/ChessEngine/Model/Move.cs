// Replacement of the chess model library (ChessEngine.Model): one move, as generated for a piece and
// as played into the game's history.
using System;
using ChessEngine.Core;

namespace ChessEngine.Model
{
    public class Move
    {
        // What kind of move it is; callers only pass it back to Game.MakeAMove.
        public enum MoveNames
        {
            Standard,
            CastleKingSide,
            CastleQueenSide,
            EnPassant,
            PromotionToQueen,
            PromotionToRook,
            PromotionToBishop,
            PromotionToKnight
        }

        internal Move()
        {
        }

        public Square From { get; private set; }
        public Square To { get; private set; }
        public Piece Piece { get; private set; }
        public MoveNames Name { get; private set; }
        public Piece PieceCaptured { get; private set; }

        // Set when the move is played.
        public string Description { get; internal set; }
        public int MoveNo { get; internal set; }
        public TimeSpan TimeStamp { get; internal set; }
        public Player.PlayerStatusNames Status { get; internal set; }
        public Player.PlayerStatusNames EnemyStatus { get; internal set; }
        public bool IsThreeMoveRepetition { get; internal set; }
        public bool IsFiftyMoveDraw { get; internal set; }

        internal int Code { get; private set; }
        // The mover's clock before this move, given back on undo.
        internal TimeSpan ClockBefore { get; set; }

        public bool IsPromotion()
        {
            return Position.Promo(Code) != 0;
        }

        // A legal move of the live game's position, described before it is played (under Game.Sync).
        internal static Move Create(int code)
        {
            Position live = Game.Live;
            int from = Position.From(code), to = Position.To(code), flag = Position.Flag(code);
            int captured = live.Board[flag == Position.FlagEnPassant ? (from & 0x70) | (to & 7) : to];
            var move = new Move
            {
                Code = code,
                From = Game.SquareAt(from),
                To = Game.SquareAt(to),
                Piece = Game.Pieces[live.Board[from]],
                PieceCaptured = captured >= 0 ? Game.Pieces[captured] : null,
                Name = MoveNames.Standard
            };
            if (flag == Position.FlagCastle)
                move.Name = to > from ? MoveNames.CastleKingSide : MoveNames.CastleQueenSide;
            else if (flag == Position.FlagEnPassant)
                move.Name = MoveNames.EnPassant;
            else if (Position.Promo(code) == Position.Queen)
                move.Name = MoveNames.PromotionToQueen;
            else if (Position.Promo(code) == Position.Rook)
                move.Name = MoveNames.PromotionToRook;
            else if (Position.Promo(code) == Position.Bishop)
                move.Name = MoveNames.PromotionToBishop;
            else if (Position.Promo(code) == Position.Knight)
                move.Name = MoveNames.PromotionToKnight;
            return move;
        }
    }
}
