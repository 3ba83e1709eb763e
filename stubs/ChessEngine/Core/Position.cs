// Replacement of the chess model library: the rules core (internal). A position on a 0x88 board
// whose pieces are the 32 identifiers of Piece.PieceIdentifierCodes (0-15 White, 16-31 Black, the
// kings 4 and 20), so the live game (ChessEngine.Model), the brain's search and the Stockfish
// stand-in all play on the same rules.
using System;
using System.Collections.Generic;
using System.Text;

namespace ChessEngine.Core
{
    internal sealed class Position
    {
        public const int Pawn = 1, Knight = 2, Bishop = 3, Rook = 4, Queen = 5, King = 6;
        public const int FlagDouble = 1, FlagEnPassant = 2, FlagCastle = 3;
        public const string StartFen = "rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq - 0 1";

        // Kind letters, indexed by kind (FEN and UCI use them; upper case is White).
        const string Letters = " pnbrqk";
        static readonly int[] KnightSteps = { 33, 31, 18, 14, -14, -18, -31, -33 };
        static readonly int[] KingSteps = { 17, 16, 15, 1, -1, -15, -16, -17 };
        static readonly int[] BishopSteps = { 17, 15, -15, -17 };
        static readonly int[] RookSteps = { 16, 1, -1, -16 };
        static readonly int[] BackRank = { Rook, Knight, Bishop, Queen, King, Bishop, Knight, Rook };
        // Castling rights (1 White O-O, 2 White O-O-O, 4 Black O-O, 8 Black O-O-O) that survive a
        // move from or to each square.
        static readonly int[] CastleMask = new int[128];
        // Each identifier's kind and square in the start position, and the identifier at home on a square.
        public static readonly int[] HomeKind = new int[32];
        static readonly int[] HomeSquare = new int[32];
        static readonly int[] HomeId = new int[128];

        // The identifier on each square (-1 empty), each identifier's kind (it changes on promotion)
        // and square (-1 once captured).
        public readonly int[] Board = new int[128];
        public readonly int[] Kind = new int[32];
        public readonly int[] At = new int[32];
        public int Side;        // 0 White, 1 Black to move
        public int Castling;
        public int EpSquare;    // the square a pawn just passed over, -1 when none
        public int HalfMoves;   // plies since the last capture or pawn move

        struct Undo
        {
            public int Move, Captured, Castling, EpSquare, HalfMoves;
        }
        readonly List<Undo> undos = new List<Undo>();

        static Position()
        {
            Array.Fill(CastleMask, 15);
            CastleMask[0x00] = 13;
            CastleMask[0x07] = 14;
            CastleMask[0x04] = 12;
            CastleMask[0x70] = 7;
            CastleMask[0x77] = 11;
            CastleMask[0x74] = 3;
            Array.Fill(HomeId, -1);
            for (int id = 0; id < 32; id++)
            {
                int file = id & 7;
                bool pawn = (id & 8) != 0;
                int rank = id < 16 ? (pawn ? 1 : 0) : (pawn ? 6 : 7);
                HomeKind[id] = pawn ? Pawn : BackRank[file];
                HomeSquare[id] = rank * 16 + file;
                HomeId[HomeSquare[id]] = id;
            }
        }

        public static int Pack(int from, int to, int promo, int flag)
        {
            return from | to << 7 | promo << 14 | flag << 17;
        }

        public static int From(int move) { return move & 127; }
        public static int To(int move) { return (move >> 7) & 127; }
        public static int Promo(int move) { return (move >> 14) & 7; }
        public static int Flag(int move) { return move >> 17; }

        public static string SquareName(int sq)
        {
            return "" + (char)('a' + (sq & 7)) + (char)('1' + (sq >> 4));
        }

        // The 0x88 square of a name like "e4", or -1.
        public static int ParseSquare(string name)
        {
            if (name == null || name.Length != 2 || name[0] < 'a' || name[0] > 'h' || name[1] < '1' || name[1] > '8')
                return -1;
            return (name[1] - '1') * 16 + (name[0] - 'a');
        }

        public Position Clone()
        {
            var copy = new Position();
            Array.Copy(Board, copy.Board, 128);
            Array.Copy(Kind, copy.Kind, 32);
            Array.Copy(At, copy.At, 32);
            copy.Side = Side;
            copy.Castling = Castling;
            copy.EpSquare = EpSquare;
            copy.HalfMoves = HalfMoves;
            return copy;
        }

        // Sets up a FEN position. A piece on its own home square takes that home's identifier, the
        // others the free identifiers of their colour. False when the text is no position.
        public bool SetFen(string fen)
        {
            string[] fields = (fen ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 4)
                return false;
            Array.Fill(Board, -1);
            Array.Fill(At, -1);
            Array.Fill(Kind, 0);
            undos.Clear();
            var placed = new List<int[]>();     // square, colour, kind
            int rank = 7, file = 0;
            foreach (char c in fields[0])
            {
                if (c == '/')
                {
                    rank--;
                    file = 0;
                }
                else if (c >= '1' && c <= '8')
                    file += c - '0';
                else
                {
                    int kind = Letters.IndexOf(char.ToLowerInvariant(c));
                    if (kind <= 0 || file > 7 || rank < 0)
                        return false;
                    placed.Add(new[] { rank * 16 + file, char.IsUpper(c) ? 0 : 1, kind });
                    file++;
                }
            }
            foreach (int[] p in placed)
            {
                int id = p[2] == King ? p[1] * 16 + 4 : HomeId[p[0]];
                if (id >= 0 && id >> 4 == p[1] && HomeKind[id] == p[2] && At[id] < 0)
                    Place(id, p[0], p[2]);
                else if (p[2] == King)
                    return false;
            }
            foreach (int[] p in placed)
            {
                if (Board[p[0]] >= 0)
                    continue;
                int id = p[1] * 16;
                while (id < p[1] * 16 + 16 && (At[id] >= 0 || (id & 15) == 4))
                    id++;
                if (id == p[1] * 16 + 16)
                    return false;
                Place(id, p[0], p[2]);
            }
            if (At[4] < 0 || At[20] < 0 || (fields[1] != "w" && fields[1] != "b"))
                return false;
            Side = fields[1] == "w" ? 0 : 1;
            Castling = 0;
            for (int i = 0; i < 4; i++)
                if (fields[2].Contains("KQkq"[i]))
                    Castling |= 1 << i;
            EpSquare = ParseSquare(fields[3]);
            HalfMoves = 0;
            if (fields.Length > 4 && !int.TryParse(fields[4], out HalfMoves))
                return false;
            return true;
        }

        void Place(int id, int sq, int kind)
        {
            Board[sq] = id;
            At[id] = sq;
            Kind[id] = kind;
        }

        // Adds the side to move's moves, legal or leaving its king in check, in the order of the
        // identifiers; promotions come queen, rook, bishop, knight.
        public void Generate(List<int> moves, bool capturesOnly)
        {
            for (int id = Side * 16; id < Side * 16 + 16; id++)
            {
                int from = At[id];
                if (from < 0)
                    continue;
                switch (Kind[id])
                {
                    case Pawn:
                        GeneratePawn(moves, from, capturesOnly);
                        break;
                    case Knight:
                        GenerateSteps(moves, from, KnightSteps, false, capturesOnly);
                        break;
                    case Bishop:
                        GenerateSteps(moves, from, BishopSteps, true, capturesOnly);
                        break;
                    case Rook:
                        GenerateSteps(moves, from, RookSteps, true, capturesOnly);
                        break;
                    case Queen:
                        GenerateSteps(moves, from, BishopSteps, true, capturesOnly);
                        GenerateSteps(moves, from, RookSteps, true, capturesOnly);
                        break;
                    case King:
                        GenerateSteps(moves, from, KingSteps, false, capturesOnly);
                        if (!capturesOnly)
                            GenerateCastling(moves, from);
                        break;
                }
            }
        }

        void GenerateSteps(List<int> moves, int from, int[] steps, bool slide, bool capturesOnly)
        {
            foreach (int step in steps)
            {
                for (int to = from + step; (to & 0x88) == 0; to += step)
                {
                    int other = Board[to];
                    if (other >= 0)
                    {
                        if (other >> 4 != Side)
                            moves.Add(Pack(from, to, 0, 0));
                        break;
                    }
                    if (!capturesOnly)
                        moves.Add(Pack(from, to, 0, 0));
                    if (!slide)
                        break;
                }
            }
        }

        void GeneratePawn(List<int> moves, int from, bool capturesOnly)
        {
            int forward = Side == 0 ? 16 : -16;
            int lastRank = Side == 0 ? 7 : 0;
            int to = from + forward;
            if (Board[to] < 0)
            {
                if (to >> 4 == lastRank)
                    AddPromotions(moves, from, to);
                else if (!capturesOnly)
                {
                    moves.Add(Pack(from, to, 0, 0));
                    if (from >> 4 == (Side == 0 ? 1 : 6) && Board[to + forward] < 0)
                        moves.Add(Pack(from, to + forward, 0, FlagDouble));
                }
            }
            for (int side = -1; side <= 1; side += 2)
            {
                to = from + forward + side;
                if ((to & 0x88) != 0)
                    continue;
                if (Board[to] >= 0 && Board[to] >> 4 != Side)
                {
                    if (to >> 4 == lastRank)
                        AddPromotions(moves, from, to);
                    else
                        moves.Add(Pack(from, to, 0, 0));
                }
                else if (to == EpSquare)
                    moves.Add(Pack(from, to, 0, FlagEnPassant));
            }
        }

        static void AddPromotions(List<int> moves, int from, int to)
        {
            moves.Add(Pack(from, to, Queen, 0));
            moves.Add(Pack(from, to, Rook, 0));
            moves.Add(Pack(from, to, Bishop, 0));
            moves.Add(Pack(from, to, Knight, 0));
        }

        // The king may not castle out of, through or (checked by the legality test) into check.
        void GenerateCastling(List<int> moves, int from)
        {
            int home = Side * 0x70 + 4;
            int them = Side ^ 1;
            if (from != home || Attacked(home, them))
                return;
            if ((Castling & (Side == 0 ? 1 : 4)) != 0 && Board[home + 1] < 0 && Board[home + 2] < 0
                && IsOwn(home + 3, Rook) && !Attacked(home + 1, them))
                moves.Add(Pack(home, home + 2, 0, FlagCastle));
            if ((Castling & (Side == 0 ? 2 : 8)) != 0 && Board[home - 1] < 0 && Board[home - 2] < 0
                && Board[home - 3] < 0 && IsOwn(home - 4, Rook) && !Attacked(home - 1, them))
                moves.Add(Pack(home, home - 2, 0, FlagCastle));
        }

        bool IsOwn(int sq, int kind)
        {
            return Is(sq, Side, kind);
        }

        bool Is(int sq, int colour, int kind)
        {
            if ((sq & 0x88) != 0)
                return false;
            int id = Board[sq];
            return id >= 0 && id >> 4 == colour && Kind[id] == kind;
        }

        // Whether a piece of colour 'by' attacks the square.
        public bool Attacked(int sq, int by)
        {
            int back = by == 0 ? -16 : 16;
            if (Is(sq + back - 1, by, Pawn) || Is(sq + back + 1, by, Pawn))
                return true;
            foreach (int step in KnightSteps)
                if (Is(sq + step, by, Knight))
                    return true;
            foreach (int step in KingSteps)
                if (Is(sq + step, by, King))
                    return true;
            return Slides(sq, by, BishopSteps, Bishop) || Slides(sq, by, RookSteps, Rook);
        }

        bool Slides(int sq, int by, int[] steps, int kind)
        {
            foreach (int step in steps)
            {
                int to = sq + step;
                while ((to & 0x88) == 0 && Board[to] < 0)
                    to += step;
                if (Is(to, by, kind) || Is(to, by, Queen))
                    return true;
            }
            return false;
        }

        public bool InCheck()
        {
            return Attacked(At[Side * 16 + 4], Side ^ 1);
        }

        // After Make: whether the side that moved left its king in check.
        public bool LeftInCheck()
        {
            return Attacked(At[(Side ^ 1) * 16 + 4], Side);
        }

        public List<int> LegalMoves()
        {
            var moves = new List<int>();
            Generate(moves, false);
            moves.RemoveAll(m =>
            {
                Make(m);
                bool illegal = LeftInCheck();
                Unmake();
                return illegal;
            });
            return moves;
        }

        public void Make(int move)
        {
            int from = From(move), to = To(move), flag = Flag(move);
            int id = Board[from];
            int captureSquare = flag == FlagEnPassant ? (from & 0x70) | (to & 7) : to;
            var undo = new Undo
            {
                Move = move, Captured = Board[captureSquare], Castling = Castling, EpSquare = EpSquare, HalfMoves = HalfMoves
            };
            if (undo.Captured >= 0)
            {
                Board[captureSquare] = -1;
                At[undo.Captured] = -1;
            }
            HalfMoves = undo.Captured >= 0 || Kind[id] == Pawn ? 0 : HalfMoves + 1;
            Board[from] = -1;
            Place(id, to, Promo(move) != 0 ? Promo(move) : Kind[id]);
            if (flag == FlagCastle)
            {
                // The rook jumps over the king: h-file to f-file, or a-file to d-file.
                int rookFrom = to > from ? from + 3 : from - 4, rookTo = to > from ? from + 1 : from - 1;
                int rook = Board[rookFrom];
                Board[rookFrom] = -1;
                Place(rook, rookTo, Rook);
            }
            EpSquare = flag == FlagDouble ? (from + to) / 2 : -1;
            Castling &= CastleMask[from] & CastleMask[to];
            Side ^= 1;
            undos.Add(undo);
        }

        public void Unmake()
        {
            Undo undo = undos[undos.Count - 1];
            undos.RemoveAt(undos.Count - 1);
            Side ^= 1;
            int from = From(undo.Move), to = To(undo.Move), flag = Flag(undo.Move);
            int id = Board[to];
            Board[to] = -1;
            Place(id, from, Promo(undo.Move) != 0 ? Pawn : Kind[id]);
            if (flag == FlagCastle)
            {
                int rookFrom = to > from ? from + 3 : from - 4, rookTo = to > from ? from + 1 : from - 1;
                int rook = Board[rookTo];
                Board[rookTo] = -1;
                Place(rook, rookFrom, Rook);
            }
            int captureSquare = flag == FlagEnPassant ? (from & 0x70) | (to & 7) : to;
            if (undo.Captured >= 0)
                Place(undo.Captured, captureSquare, Kind[undo.Captured]);
            Castling = undo.Castling;
            EpSquare = undo.EpSquare;
            HalfMoves = undo.HalfMoves;
        }

        // UCI long algebraic: "e2e4", "e7e8q".
        public static string Uci(int move)
        {
            string text = SquareName(From(move)) + SquareName(To(move));
            return Promo(move) != 0 ? text + Letters[Promo(move)] : text;
        }

        // The legal move written so in UCI, or 0 (no move is 0).
        public int FindUci(string text)
        {
            foreach (int move in LegalMoves())
                if (Uci(move) == text)
                    return move;
            return 0;
        }

        // Standard algebraic notation of a legal move: "e4", "Nbd2", "exd5", "O-O", "e8=Q+", "Qh5#".
        public string San(int move)
        {
            int from = From(move), to = To(move), kind = Kind[Board[from]];
            var text = new StringBuilder();
            if (Flag(move) == FlagCastle)
                text.Append(to > from ? "O-O" : "O-O-O");
            else
            {
                bool capture = Board[to] >= 0 || Flag(move) == FlagEnPassant;
                if (kind == Pawn && capture)
                    text.Append(SquareName(from)[0]);
                if (kind != Pawn)
                {
                    text.Append(char.ToUpperInvariant(Letters[kind]));
                    bool clash = false, sameFile = false, sameRank = false;
                    foreach (int other in LegalMoves())
                    {
                        int otherFrom = From(other);
                        if (otherFrom == from || To(other) != to || Kind[Board[otherFrom]] != kind)
                            continue;
                        clash = true;
                        sameFile |= (otherFrom & 7) == (from & 7);
                        sameRank |= otherFrom >> 4 == from >> 4;
                    }
                    if (clash && (!sameFile || sameRank))
                        text.Append(SquareName(from)[0]);
                    if (clash && sameFile)
                        text.Append(SquareName(from)[1]);
                }
                if (capture)
                    text.Append('x');
                text.Append(SquareName(to));
                if (Promo(move) != 0)
                    text.Append('=').Append(char.ToUpperInvariant(Letters[Promo(move)]));
            }
            Make(move);
            if (InCheck())
                text.Append(LegalMoves().Count == 0 ? '#' : '+');
            Unmake();
            return text.ToString();
        }

        // What makes two positions the same for the repetition rule: the pieces, the side to move,
        // the castling rights and an en passant capture that can be played.
        public string Key()
        {
            var key = new StringBuilder();
            for (int sq = 0; sq < 128; sq++)
            {
                if ((sq & 0x88) != 0)
                    continue;
                int id = Board[sq];
                key.Append(id < 0 ? '.' : id < 16 ? char.ToUpperInvariant(Letters[Kind[id]]) : Letters[Kind[id]]);
            }
            key.Append(Side).Append(Castling);
            foreach (int move in LegalMoves())
            {
                if (Flag(move) == FlagEnPassant)
                {
                    key.Append(SquareName(EpSquare));
                    break;
                }
            }
            return key.ToString();
        }
    }
}
