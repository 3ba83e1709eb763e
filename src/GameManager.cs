/*
 * Coordinates a Unity chess scene: it finds the chess, menu and camera objects, subscribes to
 * ChessManager's board, piece and thinking events, and turns them into menu updates for move
 * history, clocks, captured pieces and game results. The event handlers only record state or
 * enqueue actions. Update then handles at most one new move per frame from the moves list, and
 * LateUpdate runs at most one queued action per frame while no piece is animating, so that work
 * happens on the main thread. Player, engine, camera and piece-mesh choices are forwarded to
 * ChessManager, CameraBehaviourScript and the factories. It also acts as the Play Games real-time
 * listener: it signs in, matchmakes a two-player room, exchanges names and relays moves as byte
 * messages whose first byte is a type tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChessEngine.Model;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using Player = ChessEngine.Model.Player;

/// <summary>
/// The instance is passed as the listener to CreateQuickGame, so the Play Games real-time callbacks
/// near the end of the class are called on it.
/// </summary>
public class GameManager : MonoBehaviour, RealTimeMultiplayerListener
{
    /// <summary>
    /// Resolved by GameObject name in Awake. If an object named "Chess", "Menus" or "Cameras" is
    /// not in the scene, Find returns null and the GetComponent call throws.
    /// </summary>
    private ChessManager chessManager;
    private MenuManagerScript menuManager;
    private CameraBehaviourScript cameraManager;

    /// <summary>
    /// Gates the Timer coroutine, which ticks and redraws the clocks each second only while this is
    /// true. It is set false at game end, on a new game, and when the board changes while the
    /// history is empty.
    /// </summary>
    private bool doTimer;
    /// <summary>
    /// Seconds counted by Timer since the last board change or new game, shown as the middle clock.
    /// </summary>
    private int timer;
    /// <summary>
    /// Both side clocks are rebuilt from the full history on every board change and zeroed on a new
    /// game.
    /// </summary>
    private int whiteTimer;
    private int blackTimer;
    /// <summary>
    /// Set from the engine's thinking time in Game_Thinking and counted down to zero by Timer. In
    /// multiplayer, Timer overwrites it with timer each second.
    /// </summary>
    private int thinkingTimer;
    /// <summary>
    /// Raised whenever history is rebuilt. Update pushes the text to the menu once and then clears
    /// the flag.
    /// </summary>
    private bool sendHistory;
    /// <summary>
    /// Latches once a result has been announced, so the frames that follow do not queue more result
    /// windows and ads. StartNewLevel and ContinueTheDraw reset it.
    /// </summary>
    private bool sendResult;
    /// <summary>
    /// Set by UndoMove when at least one ply was taken back. Update uses it to re-aim the player
    /// view once the undo animation has ended.
    /// </summary>
    private bool undo;
    /// <summary>
    /// True from a PieceOnMove event until the next PiecePositionChanged event. LateUpdate holds
    /// every queued action while it is true.
    /// </summary>
    public bool onMove;
    public bool camOnMove
    {
        get { return cameraManager != null ? cameraManager.onMove : false; }
    }

    /// <summary>
    /// Index of the next Game.MoveHistory entry to copy into moves. UndoMove lowers it by one for
    /// each ply taken back.
    /// </summary>
    private int movesCount;
    /// <summary>
    /// Index of the next entry in moves for Update to process. It runs behind moves.Count by the
    /// number of moves not yet handled.
    /// </summary>
    private int count;
    /// <summary>
    /// Main-thread copy of the history, appended one entry per board-change event.
    /// </summary>
    private List<Move> moves;
    /// <summary>
    /// The move handled by the current Update pass. It is cleared at the end of that pass.
    /// </summary>
    private Move lastMove;

    /// <summary>
    /// Created in Start. Result windows, ads, the timer coroutine and the thinking indicator are
    /// all routed through it, so they run from LateUpdate one per frame.
    /// </summary>
    private static Queue<System.Action> executeOnLateUpdate = null;
    /// <summary>
    /// Number of history moves flagged as a repetition. While continueDraw is false, any value
    /// above zero makes Update end the game as a draw.
    /// </summary>
    private int threeMoveRepetition;
    /// <summary>
    /// Set by Game_BoardPositionChanged when any history move is flagged. Only StartNewLevel clears
    /// it.
    /// </summary>
    private bool fiftyMoveDraw;
    /// <summary>
    /// Set by ContinueTheDraw so that Update stops ending the game for repetition or the fifty-move
    /// rule once the players choose to play on.
    /// </summary>
    private bool continueDraw;

    /// <summary>
    /// Move list text with the newest move number first; each numbered entry ends in '|'.
    /// </summary>
    private string history = string.Empty;
    /// <summary>
    /// Player types chosen through the setters below. They are used only by StartNewLevel(float).
    /// </summary>
    private Player.PlayerIntellegenceNames PlayerWhiteIntellegence
    { get; set; }
    private Player.PlayerIntellegenceNames PlayerBlackIntellegence
    { get; set; }
    /// <summary>
    /// When true, Update does not turn the view toward the side to move after each move in
    /// human-vs-human games.
    /// </summary>
    private bool isFaceToFace = false;

    /// <summary>
    /// Every PiecesFactory child. Only index 0 supplies the mesh set copied into ChessManager and
    /// the id returned to callers.
    /// </summary>
    private PiecesFactory[] piecesFactory;
    private SquaresFactory squaresFactory;

    /// <summary>
    /// The handlers are attached here, before Start calls StartChess, so events raised while the
    /// game starts are received.
    /// </summary>
    private void Awake()
    {
        chessManager = GameObject.Find("Chess").GetComponent<ChessManager>();
        menuManager = GameObject.Find("Menus").GetComponent<MenuManagerScript>();
        cameraManager = GameObject.Find("Cameras").GetComponent<CameraBehaviourScript>();
        piecesFactory = GetComponentsInChildren<PiecesFactory>();
        squaresFactory = GetComponentInChildren<SquaresFactory>();

        chessManager.BoardPositionChanged += new ChessManager.GameEvent(Game_BoardPositionChanged);
        chessManager.PiecePositionChanged += new ChessManager.GameEvent(Game_PiecePositionChanged);
        chessManager.PieceOnMove += new ChessManager.GameEvent(Game_PieceOnMove);
        ChessManager.thinkingEvent.AddListener(Game_Thinking);
    }

    /// <summary>
    /// moves and the queue are allocated before StartChess so that any handler fired during it can
    /// use them.
    /// </summary>
    private void Start()
    {
        moves = new List<Move>();
        executeOnLateUpdate = new Queue<System.Action>();

        // Slot 0 belongs to the first room participant and slot 1 to the second. StartOnlineGame
        // treats slot 0 as white.
        avatarsURL = new string[2];
        displayNames = new string[2];
        // LoadImage in OnRealTimeMessageReceived replaces this texture's size and pixels with the
        // received image.
        opponentAvatar = new Texture2D(2, 2);

        TrySilentSignIn();

        // Queued rather than started here, so the first ad check waits for LateUpdate and for any
        // piece animation to finish.
        executeOnLateUpdate.Enqueue(() =>
        {
            StartCoroutine(ShowInterstitial());
        });

        // Keeps the display from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        chessManager.StartChess();

        // The menu mirrors the player types that StartChess left in Game.
        if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human)
        {
            menuManager.SetPlayerWhiteAsHuman();
        }
        else
        {
            menuManager.SetPlayerWhiteAsComputer();
        }
        if (Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
        {
            menuManager.SetPlayerBlackAsHuman();
        }
        else
        {
            menuManager.SetPlayerBlackAsComputer();
        }

        menuManager.SetLevelCaption("Level " + Game.DifficultyLevel);

        // The clock coroutine starts from LateUpdate and then loops for the lifetime of the
        // object.
        executeOnLateUpdate.Enqueue(() =>
        {
            StartCoroutine(Timer());
        });
        ShowTimers();
    }

    #region go_to_player_mode_methods

    /// <summary>
    /// All four setters only store a choice until StartNewLevel(float) passes it on. A false
    /// argument selects the opposite type; for example, SetPlayerWhiteAsHuman(false) makes white
    /// the Computer.
    /// </summary>
    public void SetPlayerWhiteAsHuman(bool set)
    {
        if (set)
        {
            PlayerWhiteIntellegence = Player.PlayerIntellegenceNames.Human;
        }
        else
        {
            PlayerWhiteIntellegence = Player.PlayerIntellegenceNames.Computer;
        }
    }

    public void SetPlayerWhiteAsComputer(bool set)
    {
        if (set)
        {
            PlayerWhiteIntellegence = Player.PlayerIntellegenceNames.Computer;
        }
        else
        {
            PlayerWhiteIntellegence = Player.PlayerIntellegenceNames.Human;
        }
    }

    public void SetPlayerBlackAsHuman(bool set)
    {
        if (set)
        {
            PlayerBlackIntellegence = Player.PlayerIntellegenceNames.Human;
        }
        else
        {
            PlayerBlackIntellegence = Player.PlayerIntellegenceNames.Computer;
        }
    }

    public void SetPlayerBlackAsComputer(bool set)
    {
        if (set)
        {
            PlayerBlackIntellegence = Player.PlayerIntellegenceNames.Computer;
        }
        else
        {
            PlayerBlackIntellegence = Player.PlayerIntellegenceNames.Human;
        }
    }

    /// <summary>
    /// Maps the engine name onto two ChessManager flags: "Squirrel" sets Stockfish only, "Dolphin"
    /// clears both, and any other string, including null, sets both. The level is then reapplied.
    /// Game_Thinking ignores engine thinking events while Dummies is set.
    /// </summary>
    public void SetEngine(string engine)
    {
        if (engine == "Squirrel")
        {
            chessManager.Dummies = false;
            chessManager.Stockfish = true;
        }
        else if (engine == "Dolphin")
        {
            chessManager.Dummies = false;
            chessManager.Stockfish = false;
        }
        else
        {
            chessManager.Dummies = true;
            chessManager.Stockfish = true;
        }
        chessManager.SetStockFishLevel();
    }

    public void SetJump(bool set)
    {
        chessManager.Jump = set;
    }

    public void ShowCapturedPieces(bool set)
    {
        chessManager.ShowCapturedPieces(set);
    }

    /// <summary>
    /// After the change, each factory is given the id read back from the camera manager rather than
    /// the requested id.
    /// </summary>
    public void SetActiveCameraId(int id)
    {
        cameraManager.SetActiveCameraId(id);

        foreach (PiecesFactory pF in GetComponentsInChildren<PiecesFactory>())
        {
            pF.CurrentCamera = (CameraBehaviourScript.CameraNames)cameraManager.GetActiveCameraId();
        }
    }

    public int GetActiveCameraId()
    {
        return cameraManager.GetActiveCameraId();
    }

    public void NextCamera()
    {
        cameraManager.NextCamera();

        foreach (PiecesFactory pF in GetComponentsInChildren<PiecesFactory>())
        {
            pF.CurrentCamera = (CameraBehaviourScript.CameraNames)cameraManager.GetActiveCameraId();
        }
    }

    public void SwitchCamera(int id)
    {
        cameraManager.SetActiveCameraId(id);

        foreach (PiecesFactory pF in GetComponentsInChildren<PiecesFactory>())
        {
            pF.CurrentCamera = (CameraBehaviourScript.CameraNames)cameraManager.GetActiveCameraId();
        }
    }

    /// <summary>
    /// Acts only when both players are human. Odd ids face white and even ids face black, because
    /// StartNewLevel moves a white human from an even id to id - 1. The view is switched only when
    /// it faces the side that is not to move. For example, with white to play, id 2 switches and id
    /// 1 stays.
    /// </summary>
    public void SwitchPlayerView(int id)
    {
        if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human
            && Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
        {
            if (Game.PlayerToPlay.Colour == Player.PlayerColourNames.White && id % 2 == 0)
            {
                menuManager.SwitchPlayerView(id);
            }
            else if (Game.PlayerToPlay.Colour == Player.PlayerColourNames.Black && id % 2 == 1)
            {
                menuManager.SwitchPlayerView(id);
            }
        }
    }

    public void SwitchPlayerView()
    {
        SwitchPlayerView(false);
    }

    /// <summary>
    /// Ignored while the camera is moving. The factories get the id paired with the camera id read
    /// before the switch: an even id maps to id - 1 and an odd id to id + 1, so 2 gives 1 and 1
    /// gives 2.
    /// </summary>
    public void SwitchPlayerView(bool move)
    {
        if (!cameraManager.onMove)
        {
            int id = cameraManager.GetActiveCameraId();

            cameraManager.SwitchPlayerView(move);

            foreach (PiecesFactory pF in GetComponentsInChildren<PiecesFactory>())
            {
                pF.CurrentCamera = (CameraBehaviourScript.CameraNames)(id % 2 == 0 ? id - 1 : id + 1);
            }
        }
    }

    public void SetPlayerPosition(bool value)
    {
        isFaceToFace = value;
    }

    #endregion

    /// <summary>
    /// Runs at most one queued action per frame and none while a piece is animating. Result windows
    /// and ads therefore start one frame apart and after the move has been drawn.
    /// </summary>
    private void LateUpdate()
    {
        if (!onMove && executeOnLateUpdate.Count > 0)
        {
            executeOnLateUpdate.Dequeue()();
        }
    }

    #region events_methods

    /// <summary>
    /// This pair of handlers keeps onMove in step with the piece animation, which LateUpdate and
    /// the undo path in Update wait on.
    /// </summary>
    private void Game_PiecePositionChanged() { onMove = false; }

    private void Game_PieceOnMove() { onMove = true; }

    /// <summary>
    /// The menu toggle is queued for LateUpdate. The lambda reads thinkingTimer when it runs, not
    /// when it is queued, so it reflects the latest value; by then Timer may have counted it down
    /// to zero.
    /// </summary>
    private void Game_Thinking(double time)
    {
        if (!chessManager.Dummies)
        {
            thinkingTimer = (int)time;
            executeOnLateUpdate.Enqueue(() =>
            {
                if (thinkingTimer == 0)
                {
                    menuManager.ShowThinking(false);
                }
                else
                {
                    menuManager.ShowThinking(true);
                }
            });
        }
    }

    /// <summary>
    /// Copies at most one new history entry into moves per event, so Update sees each move once. It
    /// then rebuilds the history text, both clocks and the repetition count from the whole history.
    /// With an empty history, such as after undoing every move, the zeroed clocks are drawn and the
    /// timer stays stopped.
    /// </summary>
    private void Game_BoardPositionChanged()
    {
        if (movesCount < Game.MoveHistory.Count)
        {
            moves.Add(Game.MoveHistory[movesCount++]);
        }

        history = string.Empty;
        whiteTimer = 0;
        blackTimer = 0;
        doTimer = false;
        timer = 0;
        threeMoveRepetition = 0;
        if (Game.MoveHistory.Count > 0)
        {
            for (int i = 0; i < Game.MoveHistory.Count; i++)
            {
                // This count is rebuilt over the whole history on every board change. A flagged
                // move brings a position back the third time, so Update offers the draw on the first.
                if (Game.MoveHistory[i].IsThreeMoveRepetition)
                    threeMoveRepetition++;
                if (Game.MoveHistory[i].IsFiftyMoveDraw)
                    fiftyMoveDraw = true;

                // Even indexes are white's moves and start a new numbered entry at the front. For
                // example, e4, e5, Nf3 build "1. e4|", then "1. e4 e5|", then "2. Nf3|1. e4 e5|".
                if (i % 2 == 0)
                {
                    history = Game.MoveHistory[i].MoveNo + ". " + Game.MoveHistory[i].Description + "|" + history;
                }
                else
                {
                    // An odd index is black's reply; it is inserted into the newest entry just
                    // before its first '|'.
                    history = history.Insert(history.IndexOf('|'), " " + Game.MoveHistory[i].Description);
                }

                if (Game.MoveHistory[i].Piece.Player.Colour == Player.PlayerColourNames.White)
                {
                    // Each side's clock is the timestamp of its latest move, not a sum of move
                    // times.
                    whiteTimer = (int)Game.MoveHistory[i].TimeStamp.TotalSeconds;
                }
                else
                {
                    blackTimer = (int)Game.MoveHistory[i].TimeStamp.TotalSeconds;
                }
            }
            // The clocks run only once at least one move exists.
            doTimer = true;
        }
        else
        {
            ShowTimers();
        }

        // The text is handed to the menu by Update, not from this handler.
        sendHistory = true;
    }

    #endregion

    /// <summary>
    /// Handles at most one new move per frame from moves: capture marks, mate or stalemate results,
    /// draw endings and the view switch. It then clears lastMove and pushes any pending history
    /// text.
    /// </summary>
    private void Update()
    {
        if (count < moves.Count)
        { lastMove = moves[count++]; }

        if (lastMove != null)
        {
            #region certaines_actions_qui_necessitent_un_thread_principal

            if (lastMove.PieceCaptured != null)
            {
                // Codes below 16 are white pieces and codes from 16 up are black. The menu slot is
                // the index within the colour, so code 20 marks black slot 4.
                int pieceCapturedCode = (int)lastMove.PieceCaptured.IdentifierCode;
                if (pieceCapturedCode < 16)
                {
                    menuManager.SetWhitePieceCaptured(pieceCapturedCode, true);
                }
                else
                {
                    menuManager.SetBlackPieceCaptured(pieceCapturedCode - 16, true);
                }
            }
            
            // Only checkmate and stalemate of the side that just moved against are handled; every
            // other status leaves the game running.
            switch (lastMove.EnemyStatus)
            {
                case Player.PlayerStatusNames.InCheckMate:
                    // Slot 4 of the mated side is marked as captured.
                    if (lastMove.Piece.Player.Colour == Player.PlayerColourNames.White)
                    {
                        menuManager.SetBlackPieceCaptured(4, true);
                    }
                    else
                    {
                        menuManager.SetWhitePieceCaptured(4, true);
                    }
                    // The result text and windows are produced once per game; sendResult blocks
                    // them on later passes.
                    if (!sendResult)
                    {
                        if (lastMove.Piece.Player.Colour == Player.PlayerColourNames.White)
                        {
                            menuManager.SetGameResult("Black is in checkmate.\n<b>Player White wins!</b>");
                        }
                        else
                        {
                            menuManager.SetGameResult("White is in checkmate.\n<b>Player Black wins!</b>");
                        }
                        // The result window and the ad are queued separately, so LateUpdate starts
                        // them on different frames. The window waits one second and the ad waits
                        // two.
                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowGameResultWindow());
                        });
                        sendResult = true;

                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowInterstitial());
                        });
                    }
                    // Stopping the clock and locking undo repeat on each pass that sees this
                    // status, even after the result was sent.
                    doTimer = false;
                    menuManager.LockUndo();
                    break;
                case Player.PlayerStatusNames.InStalemate:
                    // ChessManager is told about the stalemate before the result is announced.
                    chessManager.InStalemate();
                    if (!sendResult)
                    {
                        if (lastMove.Piece.Player.Colour == Player.PlayerColourNames.White)
                        {
                            menuManager.SetGameResult("Black to move is in stalemate.\n<b>No Players win!</b>");
                        }
                        else
                        {
                            menuManager.SetGameResult("White to move is in stalemate.\n<b>No Players win!</b>");
                        }
                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowGameResultWindow());
                        });
                        sendResult = true;

                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowInterstitial());
                        });
                    }
                    doTimer = false;
                    menuManager.LockUndo();
                    break;
            }

            // Draw endings are checked on every handled move until the players choose to continue.
            // A repetition takes precedence over the fifty-move flag, matching the order in
            // ShowGameResultWindow.
            if (!continueDraw)
            {
                if (threeMoveRepetition > 0)
                {
                    if (!sendResult)
                    {
                        // The game is stopped before the result is shown, so no further moves are
                        // made while the window is pending.
                        chessManager.StopGame();
                        menuManager.SetGameResult("Draw by threefold repetition.\n<b>No Players win!</b>");
                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowGameResultWindow());
                        });
                        sendResult = true;
                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowInterstitial());
                        });
                    }
                    doTimer = false;
                    menuManager.LockUndo();
                }
                else if (fiftyMoveDraw)
                {
                    if (!sendResult)
                    {
                        chessManager.StopGame();
                        menuManager.SetGameResult("Draw by fifty-move rule.\n<b>No Players win!</b>");
                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowGameResultWindow());
                        });
                        sendResult = true;
                        executeOnLateUpdate.Enqueue(() =>
                        {
                            StartCoroutine(ShowInterstitial());
                        });
                    }
                    doTimer = false;
                    menuManager.LockUndo();
                }
            }

            // In a resumed human-vs-human game that is not face to face, the view turns toward the
            // side now to move once the camera has stopped.
            if (chessManager.resumed && (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human && Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
                && !isFaceToFace && !cameraManager.onMove)
            {
                SwitchPlayerView(cameraManager.GetActiveCameraId());
            }

            #endregion

            lastMove = null;
        }
        else if (undo && !onMove)
        {
            // After an undo, the same view check runs only when no piece is animating, and undo is
            // then cleared so it runs once.
            if (chessManager.resumed && (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human && Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
                && !isFaceToFace && !cameraManager.onMove)
            {
                SwitchPlayerView(cameraManager.GetActiveCameraId());
            }
            undo = false;
        }

        // Sent at most once per change, whichever path set the flag.
        if (sendHistory)
        {
            menuManager.SetMovesHistory(history);
            sendHistory = false;
        }
    }

    #region timers methods

    /// <summary>
    /// Loops for the object's lifetime. While doTimer is set, it redraws the clocks, waits one
    /// second and adds one to timer; otherwise it polls once a second. Because the redraw comes
    /// before the wait, the display lags the count by up to one second.
    /// </summary>
    private IEnumerator Timer()
    {
        while (true)
        {
            while (doTimer)
            {
                ShowTimers();
                yield return new WaitForSeconds(1);

                timer++;

                if (multiplayer)
                {
                    // Online play has no engine time, so the thinking display mirrors the elapsed
                    // time instead.
                    thinkingTimer = timer;
                }
                else if (thinkingTimer > 0)
                {
                    thinkingTimer--;
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    private void ShowTimers()
    {
        // White's clock, the elapsed time since the last board change, then black's clock. For
        // example, 65, 12 and 40 seconds show as "00:01:05      00:12     00:00:40".
        string sT = TimerToString(whiteTimer, true) + "      " + TimerToString(timer, false) + "     " + TimerToString(blackTimer, true);
        menuManager.ShowTimers(sT);

        menuManager.ShowThinkingTimer(TimerToString(thinkingTimer, false));
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds, each padded to two digits. Hours longer than
    /// two digits are not padded. For example, 3725 gives 1 h, 62 % 60 = 2 m and 5 s, so "01:02:05"
    /// with hours and "02:05" without, where the hour is simply dropped.
    /// </summary>
    private string TimerToString(int t, bool withHours)
    {
        int h = t / 3600;
        int m = (t / 60) % 60;
        int s = t % 60;

        string sT = string.Empty;

        if (withHours)
        {
            if (h < 10)
                sT += "0";
            sT += h + ":";
        }

        if (m < 10)
            sT += "0";
        sT += m + ":";

        if (s < 10)
            sT += "0";
        sT += s;

        return sT;
    }

    #endregion

    /// <summary>
    /// Waits one second so the final move is visible, then uses the same precedence as Update: 1
    /// for a repetition draw, 2 for the fifty-move rule, and the default window otherwise.
    /// </summary>
    IEnumerator ShowGameResultWindow()
    {
        yield return new WaitForSeconds(1f);

        if (threeMoveRepetition > 0)
        {
            menuManager.ShowGameResult(1);
        }
        else if (fiftyMoveDraw)
        {
            menuManager.ShowGameResult(2);
        }
        else
        {
            menuManager.ShowGameResult();
        }
    }

    /// <summary>
    /// Null until RequestInterstitial creates one. StartNewLevel clears it, so the next
    /// ShowInterstitial requests a new ad instead of showing the old one.
    /// </summary>
    private InterstitialAd Interstitial;

    /// <summary>
    /// After two seconds, shows the ad if one is loaded. Otherwise it starts loading one, which
    /// only a later call can show.
    /// </summary>
    IEnumerator ShowInterstitial()
    {
        yield return new WaitForSeconds(2f);

        if (Interstitial != null && Interstitial.IsLoaded())
        {
            Interstitial.Show();
        }
        else
        {
            RequestInterstitial();
        }
    }

    /// <summary>
    /// Replaces any previous ad object and starts an asynchronous load; nothing here waits for it
    /// to finish.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        // Initialize an InterstitialAd.
        this.Interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.Interstitial.LoadAd(request);
    }

    #region GamePlay actions
    //Undo the last move for Human player
    public void UndoMove()
    {
        // Takes back one ply when both players are human and two against the computer, so the
        // human is to move again. With two computers, nothing is undone.
        int undoNb = 0;
        if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human && Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
        {
            undoNb++;
        }
        else if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human && Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Computer)
        {
            undoNb += 2;
        }
        else if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Computer && Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
        {
            undoNb += 2;
        }
        bool ok = false;
        for (int i = 0; i < undoNb; i++)
        {
            // A ply is undone only when it has been copied and handled. count, movesCount and the
            // last moves entry all drop together, so the three stay in step.
            if (moves.Count != 0 && movesCount != 0 && count != 0)
            {
                int pieceCapturedCode = chessManager.UndoMove();
                // A returned code of -1 means no capture; 0 is the white queen's rook.
                if (pieceCapturedCode >= 0)
                {
                    if (pieceCapturedCode < 16)
                    {
                        menuManager.SetWhitePieceCaptured(pieceCapturedCode, false);
                    }
                    else
                    {
                        menuManager.SetBlackPieceCaptured(pieceCapturedCode - 16, false);
                    }
                }
                count--;
                movesCount--;
                moves.RemoveAt(movesCount);
                ok = true;
            }
        }
        // True if at least one ply was taken back. Update then re-aims the view once the animation
        // stops.
        undo = ok;
    }

    //Do the last move for Human player
    public void DoMove()
    {
        // Forwards to ChessManager.
        chessManager.DoMove();
    }

    //Restart a new level
    public void RestartLevel()
    {
        // Leaves any online room, then restarts at the current level with the current game's
        // player types.
        if (multiplayer)
        {
            nbRoomConnectionError = -2;
            LeaveRoom();
        }
        multiplayer = false;
        StartNewLevel(Game.DifficultyLevel, Game.PlayerWhite.Intellegence, Game.PlayerBlack.Intellegence);
    }

    /// <summary>
    /// Uses the player types stored by the setters above rather than those of the running game.
    /// </summary>
    public void StartNewLevel(float level)
    {
        if (multiplayer)
        {
            nbRoomConnectionError = -2;
            LeaveRoom();
        }
        multiplayer = false;
        StartNewLevel(level, PlayerWhiteIntellegence, PlayerBlackIntellegence);
    }

    //Starting a new level
    public void StartNewLevel(float level, Player.PlayerIntellegenceNames playerWhite, Player.PlayerIntellegenceNames playerBlack)
    {
        // Resets this class's per-game state, clears every capture slot and starts the game in
        // ChessManager. Clearing the ad here makes the queued ShowInterstitial request a new one.
        Interstitial = null;

        executeOnLateUpdate.Enqueue(() =>
        {
            StartCoroutine(ShowInterstitial());
        });

        if (chessManager != null)
        {
            sendResult = false;
            count = 0;
            movesCount = 0;
            moves.Clear();
            lastMove = null;

            // Walks every piece code so that both colours' capture indicators are cleared, using
            // the same split at 16 as Update.
            foreach (Piece.PieceIdentifierCodes pI in System.Enum.GetValues(typeof(Piece.PieceIdentifierCodes)))
            {
                int pieceCode = (int)pI;
                if (pieceCode < 16)
                {
                    menuManager.SetWhitePieceCaptured(pieceCode, false);
                }
                else
                {
                    menuManager.SetBlackPieceCaptured(pieceCode - 16, false);
                }
            }

            // StartOnlineGame arrives here with the local side as Human and the opponent as
            // Computer, so the online flags must be set before StartNewGame.
            if (multiplayer)
            {
                sendResult = false;
                ChessManager.Multiplayer = true;
                ChessManager.Connected = true;
                chessManager.StartNewGame((int)level, playerWhite, playerBlack);
                menuManager.SetLevelCaption("Online Game");
                menuManager.SetShowOpponents("<b>" + displayNames[0] + "</b> vs <b>" + displayNames[1] + "</b>", true);

                // The camera is moved to the local player's side: an even id moves to the odd id
                // below it for white, and an odd id moves up for black. For example, 2 becomes 1
                // for white.
                if (iamwhite)
                {
                    int id = cameraManager.GetActiveCameraId();
                    if (id % 2 == 0)
                    {
                        menuManager.SetActiveCameraId(id - 1);
                    }
                }
                else
                {
                    int id = cameraManager.GetActiveCameraId();
                    if (id % 2 == 1)
                    {
                        menuManager.SetActiveCameraId(id + 1);
                    }
                }
            }
            else
            {
                menuManager.ShowOpponents();
                menuManager.UnsetMultiplayer();
                menuManager.SetShowOpponents("<b>Me</b> vs <b>You</b>", false);
                menuManager.SetLevelCaption("Level " + level);
                ChessManager.Multiplayer = false;
                ChessManager.Connected = false;
                chessManager.StartNewGame((int)level, playerWhite, playerBlack);

                // Game is read after StartNewGame, so the menu shows the new game's player types.
                if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human)
                {
                    menuManager.SetPlayerWhiteAsHuman();
                }
                else
                {
                    menuManager.SetPlayerWhiteAsComputer();
                }
                if (Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
                {
                    menuManager.SetPlayerBlackAsHuman();
                }
                else
                {
                    menuManager.SetPlayerBlackAsComputer();
                }

                // When both players are human, only the white branch runs, so the view faces
                // white.
                if (playerWhite == Player.PlayerIntellegenceNames.Human)
                {
                    int id = cameraManager.GetActiveCameraId();
                    if (id % 2 == 0)
                    {
                        menuManager.SetActiveCameraId(id - 1);
                    }
                }
                else if (playerBlack == Player.PlayerIntellegenceNames.Human)
                {
                    int id = cameraManager.GetActiveCameraId();
                    if (id % 2 == 1)
                    {
                        menuManager.SetActiveCameraId(id + 1);
                    }
                }

                menuManager.SetPlayerPositionButton();
            }

            // Both draw flags are cleared only here, so a new game starts with draw checks active
            // again.
            history = string.Empty;
            whiteTimer = 0;
            blackTimer = 0;
            timer = 0;
            doTimer = false;
            ShowTimers();
            sendHistory = true;
            threeMoveRepetition = 0;
            fiftyMoveDraw = false;
            continueDraw = false;
        }
    }

    /// <summary>
    /// Sets continueDraw so Update skips draw endings from now on, and resumes ChessManager. If a
    /// human plays and neither side is mated or stalemated, it restarts the clock, unlocks undo and
    /// clears sendResult, so a later checkmate can still announce its result.
    /// </summary>
    public void ContinueTheDraw()
    {
        continueDraw = true;
        chessManager.ResumeGame();
        if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human || Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
        {
            if (Game.PlayerBlack.Status != Player.PlayerStatusNames.InCheckMate
            && Game.PlayerBlack.Status != Player.PlayerStatusNames.InStalemate
            && Game.PlayerWhite.Status != Player.PlayerStatusNames.InCheckMate
            && Game.PlayerWhite.Status != Player.PlayerStatusNames.InStalemate)
            {
                doTimer = true;
                menuManager.UnlockUndo();
                sendResult = false;
            }
        }
    }

    /// <summary>
    /// Advances every factory, then copies the mesh set of factory 0 into ChessManager and returns
    /// that factory's id.
    /// </summary>
    public int NextPieces()
    {
        foreach (PiecesFactory pF in piecesFactory)
        {
            pF.NextMesh();
        }
        chessManager.meshBishop = piecesFactory[0].meshs[piecesFactory[0].meshID].bishop;
        chessManager.meshKnight = piecesFactory[0].meshs[piecesFactory[0].meshID].knight;
        chessManager.meshPawn = piecesFactory[0].meshs[piecesFactory[0].meshID].pawn;
        chessManager.meshQueen = piecesFactory[0].meshs[piecesFactory[0].meshID].queen;
        chessManager.meshRook = piecesFactory[0].meshs[piecesFactory[0].meshID].rook;

        return piecesFactory[0].meshID;
    }

    /// <summary>
    /// Same as NextPieces, but every factory is set to the given id instead of advancing.
    /// </summary>
    public int SwitchPieces(int id)
    {
        foreach (PiecesFactory pF in piecesFactory)
        {
            pF.SwitchMesh(id);
        }
        chessManager.meshBishop = piecesFactory[0].meshs[piecesFactory[0].meshID].bishop;
        chessManager.meshKnight = piecesFactory[0].meshs[piecesFactory[0].meshID].knight;
        chessManager.meshPawn = piecesFactory[0].meshs[piecesFactory[0].meshID].pawn;
        chessManager.meshQueen = piecesFactory[0].meshs[piecesFactory[0].meshID].queen;
        chessManager.meshRook = piecesFactory[0].meshs[piecesFactory[0].meshID].rook;

        return piecesFactory[0].meshID;
    }

    /// <summary>
    /// Delegates to the squares factory and returns the texture id it reports.
    /// </summary>
    public int NextSquares()
    {
        return squaresFactory.NextSquareTexture();
    }

    public int NextBoards()
    {
        return squaresFactory.NextBoardTexture();
    }

    /// <summary>
    /// Applies the mesh id to every factory, then copies the mesh set of factory 0 into
    /// ChessManager, as NextPieces does.
    /// </summary>
    public void SetPieces(int meshID)
    {
        foreach (PiecesFactory pF in piecesFactory)
        {
            pF.SetMesh(meshID);
        }
        chessManager.meshBishop = piecesFactory[0].meshs[piecesFactory[0].meshID].bishop;
        chessManager.meshKnight = piecesFactory[0].meshs[piecesFactory[0].meshID].knight;
        chessManager.meshPawn = piecesFactory[0].meshs[piecesFactory[0].meshID].pawn;
        chessManager.meshQueen = piecesFactory[0].meshs[piecesFactory[0].meshID].queen;
        chessManager.meshRook = piecesFactory[0].meshs[piecesFactory[0].meshID].rook;
    }

    public void SetSquares(int squareTextureID)
    {
        squaresFactory.SetSquareTexture(squareTextureID);
    }

    public void SetBoards(int boardTextureID)
    {
        squaresFactory.SetBoardTexture(boardTextureID);
    }

    #endregion

    #region API_Calls

    /// <summary>
    /// When no one is signed in, calls Authenticate with silent set to true, so no sign-in UI is
    /// shown. Either outcome updates the lobby text and the menu's sign-in state.
    /// </summary>
    public void TrySilentSignIn()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                if (success)
                {
                    menuManager.SetLobbyMessage("You are signed in." + "\nWelcome " + PlayGamesPlatform.Instance.localUser.userName);
                    menuManager.IsAuthenticated(true);
                }
                else
                {
                    menuManager.SetLobbyMessage("You are not signed in.");
                    menuManager.IsAuthenticated(false);
                }
            }, true);
        }
        else
        {
            menuManager.SetLobbyMessage("You are already signed in.");
            menuManager.IsAuthenticated(true);
        }
    }

    /// <summary>
    /// Shows the authenticating state, and starts matchmaking only after a successful sign-in or
    /// when already signed in.
    /// </summary>
    public void SignInAndStartMPGame()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            menuManager.OnAuthentication(true);
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    menuManager.OnAuthentication(false);
                    menuManager.SetLobbyMessage("You are signed in." + "\nWelcome " + PlayGamesPlatform.Instance.localUser.userName);
                    menuManager.IsAuthenticated(true);
                    StartMatchMaking();
                }
                else
                {
                    menuManager.OnAuthentication(false);
                    menuManager.SetLobbyMessage("You are not signed in." + "\nYou may have an Internet connexion.");
                    menuManager.IsAuthenticated(false);

                }
            });
        }
        else
        {
            menuManager.OnAuthentication(false);
            menuManager.SetLobbyMessage("You are already signed in.");
            menuManager.IsAuthenticated(true);
            StartMatchMaking();
        }
    }

    /// <summary>
    /// Resets every sign-in indicator in the menu after signing out.
    /// </summary>
    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        menuManager.SetLobbyMessage("You are not signed in.");
        menuManager.IsAuthenticated(false);
        menuManager.OnAuthentication(false);
    }

    public bool IsAuthenticated()
    {
        return PlayGamesPlatform.Instance.localUser.authenticated;
    }

    /// <summary>
    /// With one opponent as both minimum and maximum, a room holds exactly two players, which
    /// StartOnlineGame requires.
    /// </summary>
    private uint gameVariation  = 0; // default
    // The minimum number of players required for matchmaking (not including the player themselves)
    private uint minimumOpponents = 1;
    // The maximum number of players allowed for matchmaking (not including the player themselves)
    private uint maximumOpponents = 1;

    /// <summary>
    /// Also called again by OnRoomConnected after a failed connection. Progress, connection and
    /// messages then arrive at the listener methods below.
    /// </summary>
    private void StartMatchMaking()
    {
        menuManager.SetLobbyMessage("Starting a multi-player game.");
        menuManager.IsInRoom(false);
        menuManager.OnMatchmaking(true);
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(minimumOpponents, maximumOpponents,
                                               gameVariation, this);
    }

    public List<Participant> GetAllPlayers()
    {
        return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
    }

    public string GetMyParticipantId()
    {
        return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
    }

    /// <summary>
    /// Setting nbRoomConnectionError to -1 stops OnRoomConnected from retrying after this leave.
    /// </summary>
    public void LeaveRoom()
    {
        menuManager.SetLobbyMessage("You have canceled the game." + "\nYou can start a new one.");
        nbRoomConnectionError = -1;
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        menuManager.IsInRoom(false);
        menuManager.OnMatchmaking(false);
    }

    #endregion

    #region RealTimeMultiplayerListener.Methods
    /// <summary>
    /// True only while StartOnlineGame has set up a two-player game. Timer, StartNewLevel and
    /// RestartLevel branch on it.
    /// </summary>
    public bool multiplayer;
    bool showingWaitingRoom = false;
    /// <summary>
    /// 0 after a successful connection, then counts failed connections up to 3; -1 after the player
    /// leaves, which stops retries. OnLeftRoom does its cleanup only when the value is above -2.
    /// </summary>
    int nbRoomConnectionError;
    /// <summary>
    /// True when the local player is participant 0. It selects the displayNames slot and the
    /// opponent's colour.
    /// </summary>
    public bool iamwhite = true;
    private string[] avatarsURL, displayNames;
    private Texture2D opponentAvatar;

    /// <summary>
    /// Only updates the lobby text and marks the search as in progress.
    /// </summary>
    public void OnRoomSetupProgress(float percent)
    {
        menuManager.SetLobbyMessage("Searching for an opponent...");

        if (!showingWaitingRoom)
        {
            showingWaitingRoom = true;
        }
    }

    /// <summary>
    /// On failure with a count of 0 or more, matchmaking is retried until three failures: the first
    /// gives 1 and retries, the second gives 2 and retries, and the third gives 3 and shows an
    /// error.
    /// </summary>
    public void OnRoomConnected(bool success)
    {
        if (success)
        {
            showingWaitingRoom = false;
            nbRoomConnectionError = 0;
            menuManager.SetLobbyMessage("We found an opponent.\nThe multi-player game can start.");
            menuManager.IsInRoom(true);
            menuManager.OnMatchmaking(false);
            StartOnlineGame();
        }
        else
        {
            menuManager.IsInRoom(false);
            if (nbRoomConnectionError > -1)
            {
                nbRoomConnectionError++;
                if (nbRoomConnectionError < 3)
                {
                    StartMatchMaking();
                }
                else
                {
                    menuManager.SetLobbyMessage("Something goes wrong." + "\nYou may have an Internet connexion.");
                    menuManager.OnMatchmaking(false);
                }
            }
            else
            {
                menuManager.OnMatchmaking(false);
            }
        }
    }

    /// <summary>
    /// Needs exactly two connected participants. The local player is white when its id equals
    /// participant 0's; names and avatars are taken by participant index, with "(anonymous)" when
    /// no player profile is present.
    /// </summary>
    public void StartOnlineGame()
    {
        List<Participant> p = GetAllPlayers();
        if (p.Count == 2)
        {
            multiplayer = true;
            iamwhite = true;
            if (!GetMyParticipantId().Equals(p[0].ParticipantId))
            {
                iamwhite = !iamwhite;
            }

            if (p[0].Player != null)
            {
                avatarsURL[0] = p[0].Player.AvatarURL;
                displayNames[0] = p[0].Player.userName;
            }
            else
            {
                avatarsURL[0] = null;
                displayNames[0] = "(anonymous)";
            }
            if (p[1].Player != null)
            {
                avatarsURL[1] = p[1].Player.AvatarURL;
                displayNames[1] = p[1].Player.userName;
            }
            else
            {
                avatarsURL[1] = null;
                displayNames[1] = "(anonymous)";
            }

            menuManager.SetMultiplayer(iamwhite, avatarsURL, displayNames);
            menuManager.ShowLobbyDialog();
            menuManager.ShowMainMenu();
            if (iamwhite)
            {
                // With multiplayer set, StartNewLevel takes its online branch at level 2. The
                // opponent is entered as the Computer player, and its moves come in through
                // OnRealTimeMessageReceived.
                StartNewLevel(2, Player.PlayerIntellegenceNames.Human, Player.PlayerIntellegenceNames.Computer);
            }
            else
            {
                StartNewLevel(2, Player.PlayerIntellegenceNames.Computer, Player.PlayerIntellegenceNames.Human);
            }
            menuManager.LockUndo();

            // Name message: type byte 1 followed by the UTF-8 bytes of the local name, so "abc" is
            // sent as [1, 97, 98, 99].
            byte[] b = System.Text.Encoding.UTF8.GetBytes(displayNames[iamwhite ? 0 : 1]);
            byte[] m = new byte[b.Length + 1];
            m[0] = 1;
            System.Array.Copy(b, 0, m, 1, b.Length);
            // Send my name to my opponent
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, m);
        }
        else
        {
            multiplayer = false;
        }
    }

    public void OnLeftRoom()
    {
        // <summary>Called when we successfully leave the room (or fail to enter it).</summary>
        if (nbRoomConnectionError > -2)
        {
            // A value of 0 means a connected game was left, so the opponent is named.
            if (nbRoomConnectionError == 0)
            {
                menuManager.SetLobbyMessage("You have left the game against" + "\n" + displayNames[iamwhite ? 1 : 0]);
            }
            menuManager.OnMatchmaking(false);
            menuManager.IsInRoom(false);
            // If no result was reached, the menu and ChessManager flags return to offline play
            // with the current game's player types.
            if (!sendResult)
            {
                menuManager.ShowOpponents();
                if (Game.PlayerWhite.Intellegence == Player.PlayerIntellegenceNames.Human)
                {
                    menuManager.SetPlayerWhiteAsHuman();
                }
                else
                {
                    menuManager.SetPlayerWhiteAsComputer();
                }
                if (Game.PlayerBlack.Intellegence == Player.PlayerIntellegenceNames.Human)
                {
                    menuManager.SetPlayerBlackAsHuman();
                }
                else
                {
                    menuManager.SetPlayerBlackAsComputer();
                }
                menuManager.SetLevelCaption("Level " + Game.DifficultyLevel);
                ChessManager.Multiplayer = false;
                ChessManager.Connected = false;
                menuManager.UnsetMultiplayer();
                menuManager.SetShowOpponents("<b>Me</b> vs <b>You</b>", false);
            }
        }
    }

    public void OnParticipantLeft(Participant participant)
    {
        // <summary>Called when a remote player has left the room. This can include the current player.</summary>
        // <remarks>The current player will receive callbacks through OnLeftRoom, too.</remarks>        
    }

    public void OnPeersConnected(string[] participantIds)
    {
        // <summary>Called when the set of connected participants in a started room has changed.</summary>
        // <remarks>This callback lists the complete set of known participants that are now connected.</remarks>        
    }

    /// <summary>
    /// Any peer drop marks ChessManager as disconnected.
    /// </summary>
    public void OnPeersDisconnected(string[] participantIds)
    {
        // <summary>Called when the set of connected participants in a started room has changed.</summary>
        // <remarks>This callback lists the complete set of known participants that are now connected.</remarks>        
        ChessManager.Connected = false;
    }

    /// <summary>
    /// Each message is a type byte followed by a payload: 0 for avatar image bytes, 1 for a UTF-8
    /// name, and any other value for move text. Empty messages are ignored.
    /// </summary>
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        // <summary>Called when a participant in the room has sent data.</summary>
        // <param name="isReliable">True if this message was sent reliably, false otherwise</param>
        // <param name="senderId">The ID of the participant who sent the message</param>
        // <param name="data">The message data</param>

        if (data.Length > 0)
        {
            // The type byte is stripped, so a one-byte message leaves an empty payload.
            byte[] b = new byte[data.Length - 1];
            System.Array.Copy(data, 1, b, 0, data.Length - 1);
            switch (data[0])
            {
                case 0: // It's some data representing avatar image
                    if (opponentAvatar.LoadImage(b))
                    {
                        menuManager.SetOpponentAvatar(iamwhite, opponentAvatar);
                    }
                    break;
                case 1: // It's a name
                    // The name goes into the opponent's slot, which is 1 when the local player is
                    // white.
                    displayNames[iamwhite ? 1 : 0] = System.Text.Encoding.UTF8.GetString(b);
                    if (!string.IsNullOrEmpty(displayNames[iamwhite ? 1 : 0]))
                    {
                        menuManager.SetShowOpponents("<b>" + displayNames[0] + "</b> vs <b>" + displayNames[1] + "</b>", true);
                        menuManager.SetLobbyMessage("You are playing with" + "\n" + displayNames[iamwhite ? 1 : 0]);                        
                    }
                    break;
                default: // It's a chess move
                    string msg = System.Text.Encoding.UTF8.GetString(b);
                    // Only the first four characters are read, as two two-character square names
                    // passed to Board.GetSquare; any further text is ignored.
                    if (!string.IsNullOrEmpty(msg) && msg.Length >= 4)
                    {
                        string sq1 = msg.Substring(0, 2);
                        string sq2 = msg.Substring(2, 2);
                        Square from = Board.GetSquare(sq1);
                        Square to = Board.GetSquare(sq2);
                        Player.PlayerColourNames opponentColour = iamwhite ? Player.PlayerColourNames.Black : Player.PlayerColourNames.White;
                        // The move is applied only if the source square holds an opponent piece,
                        // it is the opponent's turn, and one of that piece's legal moves ends on
                        // the target square. Otherwise the message is dropped without a reply.
                        if (from != null && from.Piece != null && to != null
                            && from.Piece.Player.Colour == opponentColour
                            && Game.PlayerToPlay.Colour == opponentColour)
                        {
                            Moves moves = new Moves();
                            from.Piece.GenerateLegalMoves(moves);
                            foreach (Move m in moves)
                            {
                                if (m.To == to)
                                {
                                    // The first matching legal move is played with its own name,
                                    // piece and target.
                                    Game.MakeAMove(m.Name, m.Piece, m.To);
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
    #endregion
}
