/*
 * Shows a chess game held in the static Game and Board model classes on a 3D Unity board, with an
 * embedded Stockfish search as an optional computer opponent. New history entries reach the scene
 * through Chess_BoardPositionChanged, which copies them into a queue. Update then animates queued
 * moves and undos frame by frame: it sends the piece to its square and, only after it arrives,
 * moves a castling rook, parks or restores a captured piece, swaps promotion meshes and marks the
 * kings' check state. Once the queue is drained and a computer side is to play, Update starts
 * either the model's own search or a Stockfish search, whose answer returns through
 * Stockfish_BoardPositionChanged. StartChess or StartNewGame must run before moves can be shown,
 * because they configure the model and build the square and piece lookups through
 * InitializeGameObjects.
 */
using UnityEngine;
using System.Collections.Generic;
using ChessEngine.Model;
using System.Timers;
using System;
using System.Linq;
using StockFish;

public class ChessManager : MonoBehaviour 
{
    /// <summary>
    /// Passed as the second argument to every MoveTo call this class makes.
    /// </summary>
    public bool Jump { get; set; }
    /// <summary>
    /// Update starts a computer move only when at least one of Multiplayer and Connected is false.
    /// StartChess clears both.
    /// </summary>
    public static bool Multiplayer { get; set; }
    public static bool Connected { get; set; }
    /// <summary>
    /// Picks Stockfish over Game.Think for computer moves, and changes how DoMove forces a move.
    /// </summary>
    public bool Stockfish { get; set; }
    /// <summary>
    /// When set, SetStockFishLevel lowers the skill level, raises MultiPV and turns on the Weakness
    /// option, and Update divides the Stockfish movetime further.
    /// </summary>
    public bool Dummies { get; set; }
    /// <summary>
    /// False while the moves of a loaded backup are being replayed. Those moves go to MoveTo with a
    /// false third argument. When the queue empties, Update sets this to true, resets piece speeds
    /// and applies the Stockfish level.
    /// </summary>
    public bool resumed;
    public bool showCapturedPieces = true;

    /// <summary>
    /// The three events re-raise notifications: BoardPositionChanged fires after a whole move or
    /// undo has finished animating, rook included, and the other two relay events from child
    /// PiecesBehaviourScript components.
    /// </summary>
    public delegate void GameEvent();
	public event GameEvent BoardPositionChanged;
    public event GameEvent PiecePositionChanged;
    public event GameEvent PieceOnMove;

    /// <summary>
    /// Carries a number of seconds. Update invokes it only when the expected thinking time is over
    /// 3 seconds, and Chess_BoardPositionChanged invokes it with 0 when a move arrives.
    /// </summary>
    public class ThinkingEvent : UnityEngine.Events.UnityEvent <double> { }
    public static ThinkingEvent thinkingEvent = new ThinkingEvent();

    /// <summary>
    /// Each Send method checks for null first, so raising an event with no subscribers does
    /// nothing.
    /// </summary>
    public void SendBoardPositionChangeEvent()
	{
        if (BoardPositionChanged != null)
            BoardPositionChanged();
	}

    public void SendPiecePositionChangeEvent()
    {
        if (PiecePositionChanged != null)
            PiecePositionChanged();
    }

    public void SendPieceOnMoveEvent()
    {
        if (PieceOnMove != null)
            PieceOnMove();
    }

    /// <summary>
    /// Number of entries of moves already taken up for animation. The computer is asked to play
    /// only when this equals Game.MoveHistory.Count.
    /// </summary>
    private int count;
    /// <summary>
    /// Number of Game.MoveHistory entries copied into moves. Adds, removals and clears always
    /// change both together, so moves.Count stays equal to this.
    /// </summary>
    private int movesCount;
    /// <summary>
    /// Index of the next entry in undoMoves to animate.
    /// </summary>
    private int undoCount;
    private int undoMovesCount;
    /// <summary>
    /// Set by StartNewGame so that InitializeGameObjects restores every piece's look and sends each
    /// piece back to its square.
    /// </summary>
    private bool reset;
    /// <summary>
    /// Piece being animated and its target square, kept across frames by Update. FindPiece also
    /// returns its result through aPiece.
    /// </summary>
    private GameObject aPiece;
    private GameObject aSquare;
    /// <summary>
    /// Set only in FindPiece, so they are null until InitializeGameObjects has found both kings.
    /// </summary>
    private GameObject whiteKing;
    private GameObject blackKing;
    private List<Move> moves;
    private List<Move> undoMoves;
    /// <summary>
    /// Move and undo being animated, and whether MoveTo has already been issued for the current
    /// phase.
    /// </summary>
    private Move move;
    private Move undoMove;
    private bool onMove;
    private bool undoOnMove;
    /// <summary>
    /// True during the second phase of a castling move or undo, when the rook rather than the king
    /// is moving.
    /// </summary>
    private bool roque;
    /// <summary>
    /// Keyed by square name such as "e4". The scene objects are found by the prefix "Square_".
    /// </summary>
    private Dictionary<string, GameObject> squares;
    private Dictionary<Piece.PieceIdentifierCodes, GameObject> pieces;
    /// <summary>
    /// Capture slot positions, indexed by the matching counter. Each capture takes the slot at the
    /// counter and increments it, and each undone capture decrements it.
    /// </summary>
    private List<Vector3> whitePiecesCapturedPositions;
    private int nbWhitePiecesCaptured;
    private List<Vector3> blackPiecesCapturedPositions;
    private int nbBlackPiecesCaptured;
    /// <summary>
    /// Inspector values are overwritten in FindPiece by the meshes of particular scene pieces.
    /// </summary>
    public Mesh meshQueen;
    public Mesh meshBishop;
    public Mesh meshKnight;
    public Mesh meshRook;
    public Mesh meshPawn;
    /// <summary>
    /// End-of-game flag. While set, Update starts no computer move and UndoMove does nothing.
    /// </summary>
    bool eofg;

    /// <summary>
    /// Unity runs Awake before Start, so the event hooks and slot lists exist before StartChess can
    /// be called.
    /// </summary>
    void Awake()
	{
        moves = new List<Move>();
        undoMoves = new List<Move>();
        // Stockfish reports its best move through BoardPositionChanged. Its thinking-start event
        // goes to an empty handler.
        Search.BoardPositionChanged += Stockfish_BoardPositionChanged;
        Search.ThinkingBeginningEvent += Player_ThinkingBeginning;

        // On mobile the autosave lives in persistentDataPath, elsewhere in the user's documents
        // folder.
        if (Application.isMobilePlatform)
            Game.BackupGamePath = System.IO.Path.Combine(Application.persistentDataPath, "Autosave.chess");
        else
            Game.BackupGamePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Autosave.chess");


        // Initialize the chess engine and register events
        Game.BoardPositionChanged += new Game.GameEvent(Chess_BoardPositionChanged);
        // The model's brain events go to empty handlers.
        Game.PlayerWhite.Brain.MoveConsideredEvent += new ChessEngine.Model.AI.Brain.BrainEvent(Player_MoveConsidered);
        Game.PlayerBlack.Brain.MoveConsideredEvent += new ChessEngine.Model.AI.Brain.BrainEvent(Player_MoveConsidered);
        Game.PlayerWhite.Brain.ThinkingBeginningEvent += new ChessEngine.Model.AI.Brain.BrainEvent(Player_ThinkingBeginning);
        Game.PlayerBlack.Brain.ThinkingBeginningEvent += new ChessEngine.Model.AI.Brain.BrainEvent(Player_ThinkingBeginning);
        // Piece position and on-move events from every child PiecesBehaviourScript are relayed
        // through this class's own events.
        foreach (PiecesBehaviourScript p in GetComponentsInChildren<PiecesBehaviourScript>()) 
        {
            p.PiecePositionChanged += Chess_PiecePositionChanged;
            p.PieceOnMove += Chess_PieceOnMove;
        }
        // Sixteen slots per side in two rows of eight beside the board. For this list x is -11
        // then -10, and z runs from -7 to 0.
        whitePiecesCapturedPositions = new List<Vector3>();
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, -7));
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, -6));
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, -5));
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, -4));
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, -3));
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, -2));
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, -1));
        whitePiecesCapturedPositions.Add(new Vector3(-11, 0, 0));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, -7));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, -6));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, -5));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, -4));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, -3));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, -2));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, -1));
        whitePiecesCapturedPositions.Add(new Vector3(-10, 0, 0));

        // Mirror image of the other list, at x of 11 then 10 with z from 7 down to 0.
        blackPiecesCapturedPositions = new List<Vector3>();
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 7));
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 6));
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 5));
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 4));
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 3));
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 2));
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 1));
        blackPiecesCapturedPositions.Add(new Vector3(11, 0, 0));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 7));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 6));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 5));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 4));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 3));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 2));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 1));
        blackPiecesCapturedPositions.Add(new Vector3(10, 0, 0));
    }

    /// <summary>
    /// stockFishLevel holds the skill value after SetStockFishLevel and also sets the search depth.
    /// stockfishIsThinking blocks a second search until the callback runs. stockfishInError makes
    /// the next computer move use Game.Think.
    /// </summary>
    StockFish.Engine stockFishEngine;
    decimal stockFishMultiPV;
    decimal stockFishLevel;
    bool stockfishIsThinking;
    bool stockfishInError;
    StockFish.Position pos;

    void Start()	{

        // The engine is created once per component. Engine.Options and Engine.Threads are used
        // through the class elsewhere in this file.
        stockFishEngine = new StockFish.Engine();
    }

    /// <summary>
    /// Starts the game from the autosave when it exists, otherwise a new game.
    /// </summary>
    public void StartChess()
    {
        Multiplayer = false;
        Connected = false;
        reset = false;
        resumed = false;
        // When no backup loads, a level 2 game with a human White and a computer Black starts, and
        // resumed is true since nothing needs replaying. On success resumed stays false, so the
        // backup's moves are replayed.
        if (!Game.LoadBackup())
        {
            resumed = true;
            StartGame(2, Player.PlayerIntellegenceNames.Human, Player.PlayerIntellegenceNames.Computer);
            InitializeGameObjects();
        }
        else  InitializeGameObjects();
    }
    /// <summary>
    /// A new game always restores piece meshes and positions first, because reset is true.
    /// </summary>
    public void StartNewGame(int difficultyLevel, Player.PlayerIntellegenceNames playerWhite, Player.PlayerIntellegenceNames playerBlack)
    {
        reset = true;
        resumed = true;
        StartGame(difficultyLevel, playerWhite, playerBlack);
        InitializeGameObjects();
    }

    /// <summary>
    /// Runs once per frame. The undo queue is handled first, then the move queue, and once the move
    /// queue is drained a computer turn may be started.
    /// </summary>
    void Update()
    {
        // An undo runs in phases across frames: issue MoveTo, wait for arrival, optionally move
        // the castling rook home, then refresh the kings' check flags.
        if (undoMove != null)
        {
            if (!undoOnMove)
            {
                // Skipped in the rook phase of a castling undo, where aPiece and aSquare already
                // point at the rook.
                if (!roque)
                {
                    // The piece goes back to the square it moved from.
                    aSquare = squares[undoMove.From.Name];
                    aPiece = pieces[undoMove.Piece.IdentifierCode];

                    // Unselect
                    foreach (var p in pieces)
                    {
                        if (p.Value.GetComponent<PieceBehaviourScript>().Selected)
                        {
                            p.Value.GetComponent<PieceBehaviourScript>().Selected = false;
                            p.Value.GetComponent<PieceBehaviourScript>().HidePossibleMoves();
                        }
                    }


                    // A captured piece gets its full scale back and returns to the destination
                    // square of the undone move, or for en passant to the square beside its
                    // origin on that file. Its side's slot counter is decremented so the next
                    // capture reuses that slot.
                    if (undoMove.PieceCaptured != null)
                    {
                        int pieceCapturedCode = (int)undoMove.PieceCaptured.IdentifierCode;
                        // For an en passant undo where the pawn went from e5 to d6, the captured
                        // pawn returns to "d" plus "5", which is d5.
                        string capturedSquare = undoMove.Name == Move.MoveNames.EnPassant ? undoMove.To.Name.Substring(0, 1) + undoMove.From.Name.Substring(1) : undoMove.To.Name;

                        // Scale is set to a fixed size rather than adding back the 0.3 taken off
                        // on capture, so a restored piece is always 0.9, 0.8, 0.9.
                        pieces[undoMove.PieceCaptured.IdentifierCode].transform.localScale = new Vector3(0.9f, 0.8f, 0.9f);

                        // The code split here matches the one used on capture, so the same counter
                        // that was incremented is decremented.
                        if (pieceCapturedCode < 16)
                        {
                            pieces[undoMove.PieceCaptured.IdentifierCode].transform.position = squares[capturedSquare].transform.position;
                            nbBlackPiecesCaptured--;
                        }
                        else
                        {
                            pieces[undoMove.PieceCaptured.IdentifierCode].transform.position = squares[capturedSquare].transform.position;
                            nbWhitePiecesCaptured--;
                        }
                        if (!showCapturedPieces)
                        {
                            pieces[undoMove.PieceCaptured.IdentifierCode].GetComponent<Renderer>().enabled = true;
                        }

                    }
                    // An undone promotion leaves a pawn model wearing another mesh. The pawn mesh
                    // and tag are put back.
                    if (undoMove.Piece.Name == Piece.PieceNames.Pawn && !aPiece.tag.Contains("Pawn"))
                    {
                        aPiece.GetComponent<MeshFilter>().mesh = meshPawn;
                        aPiece.GetComponent<MeshCollider>().sharedMesh = meshPawn;
                        aPiece.tag = "Pawn";
                    }
                }
                aPiece.GetComponent<PieceBehaviourScript>().MoveTo(aSquare, Jump);
				undoOnMove = true;
			}
			
			// Unity compares Vector3 values within a small tolerance. This branch waits, frame
			// after frame, until the piece stands on its target square.
			if (aPiece.transform.position == aSquare.transform.position)
			{
                // After the king of a castling move has returned, the rook is sent from its
                // castled square back to its corner. For example, a king undone from g1 sends the
                // white king's rook to h1.
                if (undoMove.Description.Contains("O-O") && !roque)
                {
                    switch (undoMove.To.Name)
                    {
                        case "c1":
                            aPiece = pieces[Piece.PieceIdentifierCodes.WhiteQueensRook];
                            aSquare = squares["a1"];
                            break;
                        case "g1":
                            aPiece = pieces[Piece.PieceIdentifierCodes.WhiteKingsRook];
                            aSquare = squares["h1"];
                            break;
                        case "c8":
                            aPiece = pieces[Piece.PieceIdentifierCodes.BlackQueensRook];
                            aSquare = squares["a8"];
                            break;
                        case "g8":
                            aPiece = pieces[Piece.PieceIdentifierCodes.BlackKingsRook];
                            aSquare = squares["h8"];
                            break;
                        default:
                            break;
                    }
                    roque = true;
                }
                else
                {
                    // Check marks are recomputed from the move that is now last in the history, if
                    // any: Status applies to that mover's king and EnemyStatus to the other king.
                    if (Game.MoveHistory.Last != null)
                    {
                        switch (Game.MoveHistory.Last.Status)
                        {
                            case Player.PlayerStatusNames.InCheck:
                                if (Game.MoveHistory.Last.Piece.Player.Colour == Player.PlayerColourNames.Black)
                                    blackKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                                else
                                    whiteKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                                break;

                            default:
                                if (Game.MoveHistory.Last.Piece.Player.Colour == Player.PlayerColourNames.Black)
                                    blackKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                                else
                                    whiteKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                                break;
                        }
                        switch (Game.MoveHistory.Last.EnemyStatus)
                        {
                            case Player.PlayerStatusNames.InCheck:
                                if (Game.MoveHistory.Last.Piece.Player.Colour == Player.PlayerColourNames.Black)
                                    whiteKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                                else
                                    blackKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                                break;

                            default:
                                if (Game.MoveHistory.Last.Piece.Player.Colour == Player.PlayerColourNames.Black)
                                    whiteKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                                else
                                    blackKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                                break;
                        }
                    }
                    // Undo finished. Clearing undoMove and advancing undoCount lets the next frame
                    // pick up the next queued undo.
                    roque = false;
                    undoMove = null;
                    undoCount++;
                    SendBoardPositionChangeEvent();
                }
                undoOnMove = false;
            }
        }
        else
            if (undoCount < undoMoves.Count)
            {
                try
                {
                    undoMove = undoMoves[undoCount];
                }
                catch (System.InvalidOperationException e)
                {
                    Debug.Log(e);
                }
            }
        if (move != null)
        {
            if (!onMove)
            {
                // The count < MoveHistory.Count guard keeps count from passing the model's
                // history. In the rook phase, aPiece and aSquare already hold the rook.
                if (!roque && count < Game.MoveHistory.Count)
                {
                    Debug.Log(string.Format("Move: " + move.Piece.Name + " " + move.Description));
                    aSquare = squares[move.To.Name];
                    aPiece = pieces[move.Piece.IdentifierCode];
                    count++;
                }
				// While a backup is replayed, MoveTo gets false as its third argument.
				if(!resumed)
					aPiece.GetComponent<PieceBehaviourScript>().MoveTo(aSquare, Jump, false);
				else
					aPiece.GetComponent<PieceBehaviourScript>().MoveTo(aSquare, Jump);
				onMove = true;
			}
			
			// The remaining steps run only once the piece has reached its square.
			if (aPiece.transform.position == aSquare.transform.position)
			{
                foreach (var p in pieces)
                {
                    p.Value.GetComponent<PieceBehaviourScript>().HidePossibleMoves();
                }
                if (move.PieceCaptured != null)
                {
					int pieceCapturedCode = (int)move.PieceCaptured.IdentifierCode;
                    // Deselected first so a captured piece cannot stay the selected piece.
                    pieces[move.PieceCaptured.IdentifierCode].GetComponent<PieceBehaviourScript>().Selected = false;

                    // The scale shrinks by 0.3 on each axis, so a piece at 0.9, 0.8, 0.9 ends at
                    // 0.6, 0.5, 0.6.
                    pieces[move.PieceCaptured.IdentifierCode].transform.localScale += new Vector3(-0.3f, -0.3f, -0.3f);

                    // Codes below 16 go to the positive-x slots. A side can fill at most the 16
                    // slots of its list.
                    if (pieceCapturedCode < 16)
                        pieces[move.PieceCaptured.IdentifierCode].transform.position = blackPiecesCapturedPositions[nbBlackPiecesCaptured++];
                    else
                        pieces[move.PieceCaptured.IdentifierCode].transform.position = whitePiecesCapturedPositions[nbWhitePiecesCaptured++];

                    // When captured pieces are hidden, the piece is still parked in its slot, only
                    // not drawn.
                    if (!showCapturedPieces)
                    {
                        pieces[move.PieceCaptured.IdentifierCode].GetComponent<Renderer>().enabled = false;
                    }
                }
                // Status marks the mover's own king and EnemyStatus marks the opponent's. A mate
                // on either side sets eofg, which stops further computer moves.
                switch (move.Status)
                {
                    case Player.PlayerStatusNames.InCheck:
                        if (move.Piece.Player.Colour == Player.PlayerColourNames.Black)
                            blackKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                        else
                            whiteKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                        break;

                    case Player.PlayerStatusNames.InCheckMate:
                        if (move.Piece.Player.Colour == Player.PlayerColourNames.Black)
                            blackKing.GetComponent<PieceBehaviourScript>().InCheckMate = true;
                        else
                            whiteKing.GetComponent<PieceBehaviourScript>().InCheckMate = true;
                        eofg = true;
                        break;

                    default:
                        if (move.Piece.Player.Colour == Player.PlayerColourNames.Black)
                            blackKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                        else
                            whiteKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                        break;
                }
                switch (move.EnemyStatus)
                {
                    case Player.PlayerStatusNames.InCheck:
                        if (move.Piece.Player.Colour == Player.PlayerColourNames.Black)
                            whiteKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                        else
                            blackKing.GetComponent<PieceBehaviourScript>().InCheck = true;
                        break;

                    case Player.PlayerStatusNames.InCheckMate:
                        if (move.Piece.Player.Colour == Player.PlayerColourNames.Black)
                            whiteKing.GetComponent<PieceBehaviourScript>().InCheckMate = true;
                        else
                            blackKing.GetComponent<PieceBehaviourScript>().InCheckMate = true;
                        eofg = true;
                        break;

                    default:
                        if (move.Piece.Player.Colour == Player.PlayerColourNames.Black)
                            whiteKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                        else
                            blackKing.GetComponent<PieceBehaviourScript>().InCheck = false;
                        break;
                }
                // Model pieces are changed in place on promotion, so move.Piece.Name is already
                // the new piece type. The mesh is swapped only if the tag does not already match
                // the mesh name, so the rook phase of castling and repeated frames change nothing.
                if (move.Piece.HasBeenPromoted && move.IsPromotion())
                {
                    switch (move.Piece.Name)
                    {
                        case Piece.PieceNames.Queen:
                            if (!meshQueen.name.Contains(aPiece.tag))
                            {
                                aPiece.GetComponent<MeshFilter>().mesh = meshQueen;
                                aPiece.GetComponent<MeshCollider>().sharedMesh = meshQueen;
                                aPiece.tag = "Queen";
                            }
                            break;
                        case Piece.PieceNames.Bishop:
                            if (!meshBishop.name.Contains(aPiece.tag))
                            {
                                aPiece.GetComponent<MeshFilter>().mesh = meshBishop;
                                aPiece.GetComponent<MeshCollider>().sharedMesh = meshBishop;
                                aPiece.tag = "Bishop";
                            }
                            break;
                        case Piece.PieceNames.Knight:
                            if (!meshKnight.name.Contains(aPiece.tag))
                            {
                                aPiece.GetComponent<MeshFilter>().mesh = meshKnight;
                                aPiece.GetComponent<MeshCollider>().sharedMesh = meshKnight;
                                aPiece.tag = "Knight";
                            }
                            break;
                        case Piece.PieceNames.Rook:
                            if (!meshRook.name.Contains(aPiece.tag))
                            {
                                aPiece.GetComponent<MeshFilter>().mesh = meshRook;
                                aPiece.GetComponent<MeshCollider>().sharedMesh = meshRook;
                                aPiece.tag = "Rook";
                            }
                            break;
                    }
                }
				// After the king of a castling move lands, the rook moves beside it. For example,
				// a king on c8 sends the black queen's rook to d8. onMove is reset below, so the
				// rook's MoveTo is issued next frame.
				if (move.Description.Contains("O-O") && !roque) 
				{
                    switch (move.To.Name)
                    {
                        case "c1":
                            aPiece = pieces[Piece.PieceIdentifierCodes.WhiteQueensRook];
                            aSquare = squares["d1"];
                            break;
                        case "g1":
                            aPiece = pieces[Piece.PieceIdentifierCodes.WhiteKingsRook];
                            aSquare = squares["f1"];
                            break;
                        case "c8":
                            aPiece = pieces[Piece.PieceIdentifierCodes.BlackQueensRook];
                            aSquare = squares["d8"];
                            break;
                        case "g8":
                            aPiece = pieces[Piece.PieceIdentifierCodes.BlackKingsRook];
                            aSquare = squares["f8"];
                            break;
                        default:
                            break;
                    }
                    roque = true;
				} 
				else 
				{
					// Move finished. Clearing move lets the next frame take the next queued entry.
					roque = false;
					move = null;
                    SendBoardPositionChangeEvent();
                }
                onMove = false;
            }
			}
		else
			   if (count < moves.Count)
			   {
				try
				{
					move = moves[count];
				}
				catch (System.InvalidOperationException e)
				{
					Debug.Log(e);
				}
			}
			else
			{
                // Runs once after the replay of a loaded backup, when the queue first runs dry.
                if (!resumed)
                {
                    foreach(PiecesBehaviourScript p in GetComponentsInChildren<PiecesBehaviourScript>()) 
                    {
                        p.Speed = 15;
                    }
                    resumed = true;
                    SetStockFishLevel();
                }

                // A computer move starts only when the display has caught up with the history, no
                // undo is animating, the game has not ended and the model's brain is idle.
                if (Game.PlayerToPlay.Intellegence == Player.PlayerIntellegenceNames.Computer)
                {
                    if (!Multiplayer || !Connected)
                        if (!Game.PlayerToPlay.Brain.IsThinking && count == Game.MoveHistory.Count && !eofg && undoMove == null)
                        {
                            if (Stockfish)
                            {
                                if (!stockfishIsThinking)
                                {
                                    // The model's own search is used for the first two plies and
                                    // once after any Stockfish failure, which clears the error
                                    // flag.
                                    if (Game.MoveHistory.Count < 2 || stockfishInError)
                                    {
                                        Game.Think();
                                        // Seconds per move from the configured clock. At level 4,
                                        // 8 minutes over 120 moves gives 480000 / 120 / 1000 = 4
                                        // seconds, so the event fires. At level 2 it gives 2
                                        // seconds, so it does not.
                                        var thinkingTime = Game.ClockTime.TotalMilliseconds / Game.ClockMaxMoves / 1000;
                                        if (thinkingTime > 3)
                                        {
                                            thinkingEvent.Invoke(thinkingTime);
                                        }
                                        stockfishInError = false;
                                    }
                                    else
                                    {
                                        // The whole game is rebuilt from the start position as UCI
                                        // long-algebraic moves, each promotion with the letter of
                                        // the piece chosen.
                                        string lines = "startpos moves";
                                        // Builds, for example, "startpos moves e2e4 e7e5". A
                                        // promotion adds its letter, as in "e7e8q", with q used
                                        // for any promotion that is not to knight, bishop or rook.
                                        foreach (Move m in Game.MoveHistory)
                                            lines = lines + " " + m.From.Name + m.To.Name + (m.Name == Move.MoveNames.PromotionToKnight ? "n" : m.Name == Move.MoveNames.PromotionToBishop ? "b"
                                                : m.Name == Move.MoveNames.PromotionToRook ? "r" : m.IsPromotion() ? "q" : string.Empty);

                                        Debug.Log(lines);

                                        // A fresh position from the standard start is replayed
                                        // with the whole move list each time, instead of one
                                        // position kept between searches.
                                        pos = new StockFish.Position("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq - 0 1", 0, Engine.Threads.main());
                                        var tokens = Misc.CreateStack(lines);

                                        Uci.position(pos, tokens);

                                        // At level 4 this gives 4 * 2 * 60 * 1000 * 4 / 16 =
                                        // 120000. Divided by 120 moves below, that is 1000 ms.
                                        decimal movetime = Game.DifficultyLevel * 2 * 60 * 1000 * Game.DifficultyLevel / 16;
                                        // With Dummies at level 4, ceil(5) * 120000 / 40 = 15000,
                                        // and after the division by 120 the movetime is 125 ms.
                                        if (Dummies) movetime = System.Math.Ceiling(Game.DifficultyLevel * 1.25m) * movetime / 40;

                                        movetime /= Game.ClockMaxMoves;

                                        // Depth is the skill level plus one. Level 4 without
                                        // Dummies has skill 5, giving "movetime 1000 depth 6".
                                        lines = "movetime " + System.Math.Round(movetime) + " depth " + (stockFishLevel + 1);

                                        Debug.Log(lines);

                                        tokens = Misc.CreateStack(lines);
                                        Uci.go(pos, tokens);
                                        // Stays true until Stockfish_BoardPositionChanged runs, so
                                        // Update starts no second search meanwhile.
                                        stockfishIsThinking = true;
                                        // Level 16 gives 1920000 / 120 = 16000 ms, which is 16
                                        // seconds and fires the thinking event.
                                        var stockfishThinkingTime = System.Math.Round((double)movetime) / 1000;
                                        if (stockfishThinkingTime > 3)
                                        {
                                            thinkingEvent.Invoke(stockfishThinkingTime);
                                        }

                                    }
                                }
                            }
                            else // Not stockfish
                            {
                                Game.Think();
                                var thinkingTime = Game.ClockTime.TotalMilliseconds / Game.ClockMaxMoves / 1000;
                                if (thinkingTime > 3)
                                {
                                    thinkingEvent.Invoke(thinkingTime);
                                }
                            }
                        }
                }
            }
	}


    /// <summary>
    /// Both kings are marked as in check to show a stalemate, and computer play stops.
    /// </summary>
    public void InStalemate() {
        blackKing.GetComponent<PieceBehaviourScript>().InCheck = true;
        whiteKing.GetComponent<PieceBehaviourScript>().InCheck = true;
        eofg = true;
    }

        // Callback when the Stockfish search has found a move
        private void Stockfish_BoardPositionChanged() {

		// An empty result or "0000" counts as an error, so the next computer move comes from
		// Game.Think. "(none)" makes no move and sets no error, so Update starts a new Stockfish
		// search next time.
		if (string.IsNullOrEmpty(StockFish.Search.BestMove) || StockFish.Search.BestMove == "0000")
        {
            stockfishInError = true;
        }
        else
        {
            if (StockFish.Search.BestMove != "(none)")
            {
                // Only the first four characters are read, as origin and destination square names.
                // A promotion letter after them is not read.
                var startId = StockFish.Search.BestMove.Substring(0, 2);
                var endId = StockFish.Search.BestMove.Substring(2, 2);
                var start = Board.GetSquare(startId);
                var end = Board.GetSquare(endId);

                if (start != null && start.Piece != null && end != null)
                {
                    // The reply is made only if the piece on the origin square has a legal move to
                    // the destination square. The first such generated move is made through
                    // Game.MakeAMove, and anything else counts as an error.
                    var moves = new Moves();
                    start.Piece.GenerateLegalMoves(moves);
                    bool isLegal = false;
                    foreach (var move in moves)
                    {
                        if (move.To == end)
                        {
                            Game.MakeAMove(move.Name, move.Piece, move.To);
                            isLegal = true;
                            break;
                        }
                    }
                    if (!isLegal)
                    {
                        stockfishInError = true;
                    }
                }
                else
                {
                    stockfishInError = true;
                }
            }
        }
       
        // Cleared in every case, so the next computer turn can start a search.
        stockfishIsThinking = false;
        Debug.Log(Search.BestMove);
    }

    // Callback when the board position has changed
    private void Chess_BoardPositionChanged() {
        // Copies at most one new history entry per event and tells listeners that thinking has
        // ended.
        if (movesCount < Game.MoveHistory.Count)
        {
            moves.Add(Game.MoveHistory[movesCount++]);
            thinkingEvent.Invoke(0);
        }
	}

    private void Chess_PiecePositionChanged()
    {
        SendPiecePositionChangeEvent();
    }

    private void Chess_PieceOnMove()
    {
        SendPieceOnMoveEvent();
    }
    
    // Callback when a move is considered
    private void Player_MoveConsidered()
	{
		
	}

	// Callback when thinking begins
	private void Player_ThinkingBeginning()
	{
    }

    /// <summary>
    /// With Stockfish, the search is told to stop and the main search thread is woken so it reports
    /// its best move so far. Otherwise the model's brain is asked to move at once.
    /// </summary>
    public void DoMove() {
        if (Stockfish)
        {
            StockFish.Search.Signals.stop = true;
            Engine.Threads.main().notify_one();
        }
        else
        {
            Game.PlayerToPlay.Brain.ForceImmediateMove();
        }
    }

    /// <summary>
    /// Takes back one ply in the model and queues it for animation. Returns the captured piece's
    /// code, or -1 when nothing was captured or nothing was undone. Does nothing after the game has
    /// ended or before any move has been taken up.
    /// </summary>
    public int UndoMove()
    {
        int pieceCapturedCode = -1;

        if (count >= 1 && !eofg)
        {
            Game.UndoMove();

            // The undone move is last in the model's redo list.
            if (Game.MoveRedoList.Last.PieceCaptured!=null)
            {
                pieceCapturedCode = (int)Game.MoveRedoList.Last.PieceCaptured.IdentifierCode;
            }
            undoMoves.Add(Game.MoveRedoList.Last);
            undoMovesCount++;
            // Because moves.Count equals movesCount, removing at the decremented index drops the
            // last queued move.
            movesCount--;
            moves.RemoveAt(movesCount);
            count--;

        }

        return pieceCapturedCode;
    }

    public Dictionary<string, GameObject> Squares
    {
        get { return squares; }
    }

    public Dictionary<Piece.PieceIdentifierCodes, GameObject> Pieces
    {
        get { return pieces; }
    }

    /// <summary>
    /// Returns the first selected piece, or null when none is selected.
    /// </summary>
    public GameObject getSelectedPiece()
    {
        foreach (var p in pieces)
        {
            if (p.Value.GetComponent<PieceBehaviourScript>().Selected)
                return p.Value;
        }
        return null;
    }

    /// <summary>
    /// Only pieces whose model piece is out of play are shown or hidden. Pieces on the board are
    /// not touched.
    /// </summary>
    public void ShowCapturedPieces(bool set)
    {
        showCapturedPieces = set;
        foreach (var p in pieces)
        {
            PieceBehaviourScript pb = p.Value.GetComponent<PieceBehaviourScript>();
            if (!pb.Piece.IsInPlay)
            {
                pb.GetComponent<Renderer>().enabled = showCapturedPieces;
            }
        }
    }

    public void StopGame() {
        eofg = true;
    }

    /// <summary>
    /// Lifts the stop unless either side is mated or stalemated in the model.
    /// </summary>
    public void ResumeGame() {
        eofg = false;
        if (Game.PlayerBlack.Status == Player.PlayerStatusNames.InCheckMate ||
            Game.PlayerBlack.Status == Player.PlayerStatusNames.InStalemate ||
            Game.PlayerWhite.Status == Player.PlayerStatusNames.InCheckMate ||
            Game.PlayerWhite.Status == Player.PlayerStatusNames.InStalemate) 
        {
            eofg = true;
        }
    }

    /// <summary>
    /// Configures the model's clock, depth and players, starts a new model game, and empties the
    /// local move and undo queues. count and undoCount are reset in InitializeGameObjects, which
    /// callers run next.
    /// </summary>
    void StartGame(int difficultyLevel, int maximumSearchDepth, bool enablePondering, int clockMaxMoves, int clockTime, Player.PlayerIntellegenceNames playerWhite, Player.PlayerIntellegenceNames playerBlack)
    {
        Game.DifficultyLevel = difficultyLevel;
        Game.EnablePondering = enablePondering;
        Game.ClockMaxMoves = clockMaxMoves;
        Game.ClockTime = new System.TimeSpan(0, clockTime, 0);
        Game.ClockIncrementPerMove = new System.TimeSpan(0, 0, 0);
        Game.ClockFixedTimePerMove = new System.TimeSpan(0, 0, 0);
        Game.MaximumSearchDepth = maximumSearchDepth;
        Game.UseRandomOpeningMoves = true;
        Game.PlayerWhite.Intellegence = playerWhite;
        Game.PlayerBlack.Intellegence = playerBlack;
        Game.New();

        // Cleared after Game.New, so the queue starts empty even if Game.New raised events that
        // filled it.
        movesCount = 0;
        moves.Clear();
        undoMovesCount = 0;
        undoMoves.Clear();
        foreach(PiecesBehaviourScript p in GetComponentsInChildren<PiecesBehaviourScript>()) 
        {
            p.Speed = 15;
        }
    }

    /// <summary>
    /// Maps a 1..16 level onto a search depth and a clock of 120 moves in clockTime minutes. For
    /// example, level 4 gives depth 4 and 8 minutes, and level 13 gives depth 26 and 30 minutes.
    /// </summary>
    void StartGame(int difficultyLevel, Player.PlayerIntellegenceNames playerWhite, Player.PlayerIntellegenceNames playerBlack)
    {
        var enablePondering = false;
        var clockMaxMoves = 120;

        var maximumSearchDepth = difficultyLevel;

        var clockTime = 2 * difficultyLevel;

        // Levels 9 to 12 keep a clock of 2 * level minutes but search deeper. For example, level
        // 10 gives depth 15 and a 20 minute clock.
        switch (difficultyLevel)
        {
            case 9:
                maximumSearchDepth = 12;
                break;
            case 10:
                maximumSearchDepth = 15;
                break;
            case 11:
                maximumSearchDepth = 19;
                break;
            case 12:
                maximumSearchDepth = 22;
                break;
            case 13:
                clockTime = 30;
                maximumSearchDepth = 2 * difficultyLevel;
                break;
            case 14:
                clockTime = 50;
                maximumSearchDepth = 2 * difficultyLevel;
                break;
            case 15:
                clockTime = 80;
                maximumSearchDepth = 2 * difficultyLevel;
                break;
            case 16:
                clockTime = 120;
                maximumSearchDepth = 2 * difficultyLevel;
                break;
            default:
                break;
        }

        StartGame(difficultyLevel, maximumSearchDepth, enablePondering, clockMaxMoves, clockTime, playerWhite, playerBlack);
    }

    /// <summary>
    /// Maps the game level onto Stockfish options. Level 4 gives skill ceil(5) = 5 and MultiPV 7 -
    /// 1 = 6. Level 1 gives skill 2 and MultiPV 7.
    /// </summary>
    public void SetStockFishLevel()
    {
        // 1..20
        stockFishLevel = Math.Ceiling(Game.DifficultyLevel * 1.25m);
        // 1..7
        stockFishMultiPV = 7 - Math.Floor(stockFishLevel / 5);
        // Level 16 reaches skill 20, where MultiPV would be 3, and becomes 1.
        if (stockFishLevel == 20)
        {
            stockFishMultiPV -= 2;
        }
        if (Dummies)
        {
            // With Dummies, skill 5 gives MultiPV 10 - 2 + 1 = 9, and skill 20 gives 10 - 8 + 1 -
            // 2 = 1.
            stockFishMultiPV = 10 - Math.Floor(stockFishLevel / 5) * 2 + ((stockFishLevel % 5 == 0) ? 1m : 0);
            if (stockFishLevel == 20)
            {
                stockFishMultiPV -= 2;
            }
            // The skill is then reduced to 0 to 3: skill 5 becomes ceil(1) - 1 = 0, and skill 20
            // becomes 3.
            stockFishLevel = Math.Ceiling(stockFishLevel * 0.2m) - 1;
            Engine.Options["Weakness"].setCurrentValue("true");
        }
        else
        {
            Engine.Options["Weakness"].setCurrentValue("false");
        }
        Engine.Options["Skill Level"].setCurrentValue(stockFishLevel.ToString());
        Engine.Options["MultiPV"].setCurrentValue(stockFishMultiPV.ToString());

        Debug.Log("stockFishLevel : " + stockFishLevel + " | stockFishMultiPV : " + stockFishMultiPV);
    }

    /// <summary>
    /// Rebuilds the square and piece lookups from the model's current board, so it must run after
    /// Game.New or Game.LoadBackup. Every animation counter and capture slot counter is reset to
    /// zero, and a move or undo still animating is dropped.
    /// </summary>
    void InitializeGameObjects()
    {
        // Applies the Stockfish level now unless a backup replay is pending, which applies it once
        // the replay ends.
        if (resumed) SetStockFishLevel();

        eofg = false;
        count = 0;
        undoCount = 0;
        move = null;
        undoMove = null;
        onMove = false;
        undoOnMove = false;
        roque = false;
        nbWhitePiecesCaptured = 0;
        nbBlackPiecesCaptured = 0;

        // Lookups are rebuilt from scratch. Dictionary.Add throws on a repeated key, so each piece
        // code may appear only once among board pieces and captured pieces.
        squares = new Dictionary<string, GameObject>();
        pieces = new Dictionary<Piece.PieceIdentifierCodes, GameObject>();
        // Restores every piece after a finished or abandoned game. Promoted pawns get the pawn
        // mesh and tag back.
        if (reset)
        {
            // Every piece script under each piece group is reset to full size, visible and
            // unmarked.
            foreach (PiecesBehaviourScript p in GetComponentsInChildren<PiecesBehaviourScript>())
            {
                foreach (PieceBehaviourScript q in p.GetComponentsInChildren<PieceBehaviourScript>())
                {
                    q.GetComponent<Renderer>().enabled = true;
                    q.InCheckMate = false;
                    q.InCheck = false;
                    q.Selected = false;
                    q.transform.localScale = new Vector3(0.9f, 0.8f, 0.9f);
                    if(q.Piece.Name == Piece.PieceNames.Pawn && !q.tag.Contains("Pawn")) 
                    {
                        q.GetComponent<MeshFilter>().mesh = meshPawn;
                        q.GetComponent<MeshCollider>().sharedMesh = meshPawn;
                        q.tag = "Pawn";
                    }
                   
                }
            }

        }

        // Walks all 64 model squares and links each scene square and the piece on it in both
        // directions.
        for (int file = 0; file < 8; file++)
        {
            for (int rank = 0; rank < 8; rank++)
            {
                var square = Board.GetSquare(file, rank);
                string squareName = "Square_" + square.Name;

                aSquare = GameObject.Find(squareName);
                aSquare.GetComponent<SquareBehaviourScript>().Square = square;
                aSquare.GetComponent<SquareBehaviourScript>().Selected = false;
                aSquare.GetComponent<SquareBehaviourScript>().Piece = null;

                var piece = Board.GetPiece(file, rank);

                if (piece != null)
                {
                    FindPiece(piece.IdentifierCode);
                    aSquare.GetComponent<SquareBehaviourScript>().Piece = aPiece;
                    aPiece.GetComponent<PieceBehaviourScript>().Square = aSquare;
                    aPiece.GetComponent<PieceBehaviourScript>().Piece = piece;
                    pieces.Add(piece.IdentifierCode, aPiece);

                    // Only after a reset are the pieces sent to their squares. After a backup load
                    // they keep their scene positions.
                    if (reset)
                        aPiece.GetComponent<PieceBehaviourScript>().MoveTo(aSquare, Jump, false);
                }
                squares.Add(square.Name, aSquare);
            }
        }
        // Captured pieces are added to the lookup so later undos can find them. They are not moved
        // here.
        foreach (Piece p in Game.PlayerBlack.CapturedEnemyPieces)
        {
            FindPiece(p.IdentifierCode);
            aPiece.GetComponent<PieceBehaviourScript>().Piece = p;
            pieces.Add(p.IdentifierCode, aPiece);
        }
        foreach (Piece p in Game.PlayerWhite.CapturedEnemyPieces)
        {
            FindPiece(p.IdentifierCode);
            aPiece.GetComponent<PieceBehaviourScript>().Piece = p;
            pieces.Add(p.IdentifierCode, aPiece);
        }
    }

    /// <summary>
    /// Sets aPiece to the scene object of a piece code. A few cases also capture the rook, knight,
    /// bishop, queen and pawn meshes used for promotions and their undo, or record the king
    /// objects. An unlisted code leaves aPiece unchanged.
    /// </summary>
    void FindPiece(Piece.PieceIdentifierCodes code)
    {
        switch (code)
        {
            #region White pieces
            case Piece.PieceIdentifierCodes.WhiteQueensRook:
                aPiece = GameObject.Find("White_Rook_B");
                meshRook = aPiece.GetComponent<MeshFilter>().mesh;
                break;

            case Piece.PieceIdentifierCodes.WhiteQueensKnight:
                aPiece = GameObject.Find("White_Knight_W");
                meshKnight = aPiece.GetComponent<MeshFilter>().mesh;
                break;

            case Piece.PieceIdentifierCodes.WhiteQueensBishop:
                aPiece = GameObject.Find("White_Bishop_B");
                meshBishop = aPiece.GetComponent<MeshFilter>().mesh;
                break;

            case Piece.PieceIdentifierCodes.WhiteQueen:
                aPiece = GameObject.Find("White_Queen_W");
                meshQueen = aPiece.GetComponent<MeshFilter>().mesh;
                break;

            case Piece.PieceIdentifierCodes.WhiteKing:
                aPiece = GameObject.Find("White_King_B");
                whiteKing = aPiece;
                break;

            case Piece.PieceIdentifierCodes.WhiteKingsBishop:
                aPiece = GameObject.Find("White_Bishop_W");
                break;

            case Piece.PieceIdentifierCodes.WhiteKingsKnight:
                aPiece = GameObject.Find("White_Knight_B");
                break;

            case Piece.PieceIdentifierCodes.WhiteKingsRook:
                aPiece = GameObject.Find("White_Rook_W");
                break;

            case Piece.PieceIdentifierCodes.WhitePawn1:
                aPiece = GameObject.Find("White_Pawn_a");
                meshPawn = aPiece.GetComponent<MeshFilter>().mesh;
                break;

            case Piece.PieceIdentifierCodes.WhitePawn2:
                aPiece = GameObject.Find("White_Pawn_b");
                break;

            case Piece.PieceIdentifierCodes.WhitePawn3:
                aPiece = GameObject.Find("White_Pawn_c");
                break;

            case Piece.PieceIdentifierCodes.WhitePawn4:
                aPiece = GameObject.Find("White_Pawn_d");
                break;

            case Piece.PieceIdentifierCodes.WhitePawn5:
                aPiece = GameObject.Find("White_Pawn_e");
                break;

            case Piece.PieceIdentifierCodes.WhitePawn6:
                aPiece = GameObject.Find("White_Pawn_f");
                break;

            case Piece.PieceIdentifierCodes.WhitePawn7:
                aPiece = GameObject.Find("White_Pawn_g");
                break;

            case Piece.PieceIdentifierCodes.WhitePawn8:
                aPiece = GameObject.Find("White_Pawn_h");
                break;
            #endregion

            #region Black pieces
            case Piece.PieceIdentifierCodes.BlackPawn1:
                aPiece = GameObject.Find("Black_Pawn_a");
                break;

            case Piece.PieceIdentifierCodes.BlackPawn2:
                aPiece = GameObject.Find("Black_Pawn_b");
                break;

            case Piece.PieceIdentifierCodes.BlackPawn3:
                aPiece = GameObject.Find("Black_Pawn_c");
                break;

            case Piece.PieceIdentifierCodes.BlackPawn4:
                aPiece = GameObject.Find("Black_Pawn_d");
                break;

            case Piece.PieceIdentifierCodes.BlackPawn5:
                aPiece = GameObject.Find("Black_Pawn_e");
                break;

            case Piece.PieceIdentifierCodes.BlackPawn6:
                aPiece = GameObject.Find("Black_Pawn_f");
                break;

            case Piece.PieceIdentifierCodes.BlackPawn7:
                aPiece = GameObject.Find("Black_Pawn_g");
                break;

            case Piece.PieceIdentifierCodes.BlackPawn8:
                aPiece = GameObject.Find("Black_Pawn_h");
                break;

            case Piece.PieceIdentifierCodes.BlackQueensRook:
                aPiece = GameObject.Find("Black_Rook_W");
                break;

            case Piece.PieceIdentifierCodes.BlackQueensKnight:
                aPiece = GameObject.Find("Black_Knight_B");
                break;

            case Piece.PieceIdentifierCodes.BlackQueensBishop:
                aPiece = GameObject.Find("Black_Bishop_W");
                break;

            case Piece.PieceIdentifierCodes.BlackQueen:
                aPiece = GameObject.Find("Black_Queen_B");
                break;

            case Piece.PieceIdentifierCodes.BlackKing:
                aPiece = GameObject.Find("Black_King_W");
                blackKing = aPiece;
                break;

            case Piece.PieceIdentifierCodes.BlackKingsBishop:
                aPiece = GameObject.Find("Black_Bishop_B");
                break;

            case Piece.PieceIdentifierCodes.BlackKingsKnight:
                aPiece = GameObject.Find("Black_Knight_W");
                break;

            case Piece.PieceIdentifierCodes.BlackKingsRook:
                aPiece = GameObject.Find("Black_Rook_B");
                break;
                #endregion
        }
    }
}
