// Replacement of the chess model library (ChessEngine.Model): one side of the game, with its brain.
// The two players are made once and kept across Game.New and Game.LoadBackup.
using System;
using System.Collections.Generic;
using ChessEngine.Model.AI;

namespace ChessEngine.Model
{
    public class Player
    {
        public enum PlayerColourNames { White, Black }
        public enum PlayerIntellegenceNames { Human, Computer }
        public enum PlayerStatusNames { Normal, InCheck, InCheckMate, InStalemate }

        internal Player(PlayerColourNames colour)
        {
            Colour = colour;
            Brain = new Brain();
        }

        public PlayerColourNames Colour { get; private set; }
        public PlayerIntellegenceNames Intellegence { get; set; }
        public PlayerStatusNames Status { get; internal set; }
        public Brain Brain { get; private set; }

        // The time this player has used so far.
        internal TimeSpan Clock { get; set; }

        // The enemy pieces out of play.
        public IEnumerable<Piece> CapturedEnemyPieces
        {
            get
            {
                var pieces = new List<Piece>();
                int first = Colour == PlayerColourNames.White ? 16 : 0;
                lock (Game.Sync)
                    for (int id = first; id < first + 16; id++)
                        if (Game.Live.At[id] < 0)
                            pieces.Add(Game.Pieces[id]);
                return pieces;
            }
        }
    }
}
