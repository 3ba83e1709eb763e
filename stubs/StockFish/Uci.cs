// Stand-in of the Stockfish port (namespace StockFish): the UCI commands ChessManager sends, already
// split into tokens: "position" ("startpos moves e2e4 ..." or "fen ... moves ...") and "go"
// ("movetime N depth D").
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CorePosition = ChessEngine.Core.Position;

namespace StockFish
{
    public static class Misc
    {
        // The words of a command line; Pop gives them in order.
        public static Stack<string> CreateStack(string line)
        {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            var tokens = new Stack<string>();
            for (int i = words.Length - 1; i >= 0; i--)
                tokens.Push(words[i]);
            return tokens;
        }
    }

    public static class Uci
    {
        // Sets the position up, then plays its moves up to the first one that is not legal.
        public static void position(Position pos, Stack<string> tokens)
        {
            string first = tokens.Count > 0 ? tokens.Pop() : "";
            var fen = new List<string>();
            while (tokens.Count > 0 && tokens.Peek() != "moves")
                fen.Add(tokens.Pop());
            pos.Core.SetFen(first == "startpos" ? CorePosition.StartFen : string.Join(" ", fen));
            if (tokens.Count > 0)
                tokens.Pop();
            while (tokens.Count > 0)
            {
                int move = pos.Core.FindUci(tokens.Pop());
                if (move == 0)
                    break;
                pos.Core.Make(move);
            }
        }

        // Starts the search of a copy of the position and returns at once; Search.BoardPositionChanged
        // tells when Search.BestMove is set.
        public static void go(Position pos, Stack<string> tokens)
        {
            long movetime = 1000;
            int depth = 64;
            while (tokens.Count >= 2)
            {
                string name = tokens.Pop();
                decimal value = decimal.Parse(tokens.Pop(), CultureInfo.InvariantCulture);
                if (name == "movetime")
                    movetime = (long)value;
                else if (name == "depth")
                    depth = (int)value;
            }
            var returned = new ManualResetEventSlim();
            Search.Start(pos.Core.Clone(), depth, movetime, returned);
            returned.Set();
        }
    }
}
