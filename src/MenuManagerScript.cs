/*
 * Runs the on-screen menus of a chess game: it picks a reference screen size once, gives it to
 * every menu window, and slides those windows in and out by fixed offsets derived from their
 * sizes. Button and shortcut requests that touch the game go into a static action queue, and
 * LateUpdate runs at most one action per frame, only while the game manager reports no move in
 * progress. Camera-changing actions put themselves back on the queue while the camera is moving.
 * Display and play choices are copied into the options window's fields and written to an options
 * file, which is read once at start. Three coroutines auto-hide the menu bar and the two
 * customisation panels, and the in-use flags let a recent user action put off one such hide.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ChessEngine.Model;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[RequireComponent(typeof(AudioSource))]
public class MenuManagerScript : MonoBehaviour
{
	/// <summary>
	/// Material whose main texture is replaced by one entry of envTextures; envId indexes that
	/// array, wrapping in NextEnv but taken as given in SetEnvId.
	/// </summary>
	public Material envMaterial;
	public Texture2D[] envTextures;
    private int envId = 0; // intitialised to 0, defered on options menu at start
	
    private GameManager gameManager;
	private AudioSource audio;

	private MenuBarScript menuBar;	
	private MainMenuWindowScript mainMenuWindow;
	private PiecesCapturedWindowScript blackPiecesCapturedWindow;
	private PiecesCapturedWindowScript whitePiecesCapturedWindow;
	private MoveHistoryWindowScript moveHistoryWindow;
	private SelectLevelWindowScript selectLevelWindow;
	private OptionsWindowScript optionsWindow;
	private GameResultWindowScript gameResultWindow;
	private ExitWindowScript exitDialogWindow;
	private LobbyWindowScript lobbyDialogWindow;
	private CustomChessWindowScript customChessWindow;
	private CustomViewWindowScript customViewWindow;
	private ThinkingWindowScript thinkingWindow;
    private OpponentsWindowScript opponentsWindow;

	/// <summary>
	/// One-shot reprieve for the menu bar: CloseMenuBar clears it instead of hiding the bar, so an
	/// action that sets it keeps the bar open through the next timed close.
	/// </summary>
	private bool isMenuInUse = false;
	/// <summary>
	/// True from a touch that begins in the left strip until that touch ends; only then do Moved
	/// and Ended phases drive the menu bar.
	/// </summary>
	private bool isMenuInScroll = false;
    /// <summary>
    /// Same one-shot reprieve as isMenuInUse, consumed by CloseCustomChess and CloseCustomView
    /// respectively.
    /// </summary>
    private bool isCustomChessInUse = false;
    private bool isCustomViewInUse = false;
	
    /// <summary>
    /// Reference width and height from DetermineAspect; windows receive it, and touch pixels are
    /// converted into these units with Screen.width / aspect.x.
    /// </summary>
    private Vector2 aspect = Vector2.zero;
	/// <summary>
	/// Each offset is the distance one window slides between its shown and hidden places; toggles
	/// add it one way and subtract it the other, so positions return only if the offset is
	/// unchanged in between.
	/// </summary>
	private Vector2 offsetMenuBar = Vector2.zero;
	private Vector2 offsetCapturedPieces = Vector2.zero;
	private Vector2 offsetMoveHistory = Vector2.zero;
	private Vector2 offsetMainMenu = Vector2.zero;
	private Vector2 offsetSelectLevel = Vector2.zero;
	private Vector2 offsetOptions = Vector2.zero;
	private Vector2 offsetGameResult = Vector2.zero;
	private Vector2 offsetExitDialog = Vector2.zero;
	private Vector2 offsetLobbyDialog = Vector2.zero;
    private Vector2 offsetCustomChess = Vector2.zero;
    private Vector2 offsetCustomView = Vector2.zero;
	private Vector2 offsetThinking = Vector2.zero;
 	private Vector2 offsetYMoveHistory = Vector2.zero;
    private Vector2 offsetOpponents = Vector2.zero;
	/// <summary>
	/// Screen-pixel position where the current menu-bar touch started, and the drag from it in
	/// reference units.
	/// </summary>
	private Vector2 initialPosition = Vector2.zero;
	private Vector2 deltaPosition = Vector2.zero;
	private string setupOptionsPath = string.Empty;
   
    /// <summary>
    /// Shared by every instance of this component; filled by Start and by the button methods below,
    /// drained one action per frame in LateUpdate.
    /// </summary>
    private static readonly Queue<Action> executeOnLateUpdate = new Queue<Action>();

	/// <summary>
	/// Picks the reference size whose width/height ratio is nearest the screen's width/height
	/// ratio.
	/// </summary>
	private Vector2 DetermineAspect() {
		// All widths are 1063, so the ratios in array order are 1.25, about 1.333, 1.5, 1.6 and
		// about 1.778.
		float[] xSize = new float[] {1063.0f,1063.0f,1063.0f,1063.0f,1063.0f};                            // X aspect - 16/9 | 16/10 | 5/4 | 4/3 | 3/2
		float[] ySize = new float[] {850.4f,797.25f,708.6667f,664.375f,597.9375f};                        // Y aspect - 16/9 | 16/10 | 5/4 | 4/3 | 3/2

		float[] xTemp = new float[5];
		float screenRatio = (float)Screen.width / (float)Screen.height;
		
		int i = 0, ri = 0;
        // Determine screen ratio closest to one of the aspects menu is adaptable to
		xTemp[i] = xSize[i] / ySize[i];
		// ri holds the closest index so far and is replaced only on a strictly smaller distance,
		// so a tie keeps the earlier entry. Example: 1920x1080 gives 1.778, closest to index 4,
		// returning (1063, 597.9375); 1024x768 gives 1.333, returning (1063, 797.25).
		for(i = 1;i < 5;i++) {
			xTemp[i] = xSize[i] / ySize[i];
			float tempV1 = xTemp[ri] - screenRatio;
			float tempV2 = xTemp[i] - screenRatio;
			if(tempV1 < 0.0f) tempV1 = -tempV1;
			if(tempV2 < 0.0f) tempV2 = -tempV2;
			if(tempV2 < tempV1) ri = i;
		}
        // Set aspect to screen ratio closest to the one of above aspects menu is adaptable to
		return new Vector2(xSize[ri],ySize[ri]);
	}
	
	///////////////////////////////////////////////////////////////// AWAKE
	
	void Awake() {
		
        // Determine screen ratio closest to one of the aspects menu is adaptable to
        aspect = DetermineAspect();

        // Every lookup is by scene object name and the result is used at once, so each named
        // object must exist with the component when Awake runs.
        gameManager = GameObject.Find("Chess").GetComponent<GameManager>();
		audio = GetComponent<AudioSource>();
		
		// Find references of all menu elements
        
		menuBar = GameObject.Find("MenuBar").GetComponent<MenuBarScript> ();
		// aspect is computed before this point because every window receives it here.
		menuBar.Audio = audio;
		menuBar.Aspect = aspect;
		
        // The captured-pieces, move-history and opponents windows get only Aspect, with no Manager
        // or Audio.
        blackPiecesCapturedWindow = GameObject.Find("BlackPiecesCaptured").GetComponent<PiecesCapturedWindowScript> ();
		blackPiecesCapturedWindow.Aspect = aspect;

        whitePiecesCapturedWindow = GameObject.Find("WhitePiecesCaptured").GetComponent<PiecesCapturedWindowScript> ();
		whitePiecesCapturedWindow.Aspect = aspect;

        moveHistoryWindow = GameObject.Find("MovesHistory").GetComponent<MoveHistoryWindowScript> ();
		moveHistoryWindow.Aspect = aspect;
		
        mainMenuWindow = GameObject.Find("MainMenu").GetComponent<MainMenuWindowScript> ();
		mainMenuWindow.Manager = this;
		mainMenuWindow.Audio = audio;
		mainMenuWindow.Aspect = aspect;
		
        selectLevelWindow = GameObject.Find("SelectLevel").GetComponent<SelectLevelWindowScript> ();
		selectLevelWindow.Manager = this;
		selectLevelWindow.Audio = audio;
		selectLevelWindow.Aspect = aspect;
		
        optionsWindow = GameObject.Find("Options").GetComponent<OptionsWindowScript> ();
		optionsWindow.Manager = this;
		optionsWindow.Audio = audio;
		optionsWindow.Aspect = aspect;
		
        gameResultWindow = GameObject.Find("GameResult").GetComponent<GameResultWindowScript> ();
		gameResultWindow.Manager = this;
		gameResultWindow.Audio = audio;
		gameResultWindow.Aspect = aspect;
		
		exitDialogWindow = GameObject.Find("ExitDialog").GetComponent<ExitWindowScript> ();
		exitDialogWindow.Manager = this;
		exitDialogWindow.Audio = audio;
		exitDialogWindow.Aspect = aspect;
		
		lobbyDialogWindow = GameObject.Find("LobbyDialog").GetComponent<LobbyWindowScript> ();
		lobbyDialogWindow.Manager = this;
		lobbyDialogWindow.Audio = audio;
		lobbyDialogWindow.Aspect = aspect;
		
        customChessWindow = GameObject.Find("CustomChess").GetComponent<CustomChessWindowScript> ();
		customChessWindow.Manager = this;
		customChessWindow.Audio = audio;
		customChessWindow.Aspect = aspect;
		
        customViewWindow = GameObject.Find("CustomView").GetComponent<CustomViewWindowScript> ();
		customViewWindow.Manager = this;
		customViewWindow.Audio = audio;
		customViewWindow.Aspect = aspect;
		
        thinkingWindow = GameObject.Find("Thinking").GetComponent<ThinkingWindowScript> ();
		thinkingWindow.Manager = this;
		thinkingWindow.Audio = audio;
		thinkingWindow.Aspect = aspect;

        opponentsWindow = GameObject.Find("Opponents").GetComponent<OpponentsWindowScript>();
        opponentsWindow.Aspect = aspect;

        // setup last option savin file path
            
        if (Application.isMobilePlatform)
        {
            // Mobile builds keep the options file in the app's persistent data folder; other
            // platforms use the user's Documents folder.
            setupOptionsPath = Path.Combine(Application.persistentDataPath, "Options.chess");
        }
        else
        {
            setupOptionsPath = Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Options.chess");
        }
    }

    ///////////////////////////////////////////////////////////////// START
	
	void Start() {
			
		// Setup menu geometry and location
		
		offsetMenuBar = new Vector2(60 + 4,0);
		
        // The captured-pieces height moves the menu bar, move history, thinking window and both
        // captured windows down together when the captured windows are shown.
        offsetCapturedPieces = new Vector2(0, whitePiecesCapturedWindow.size.y);
		
        offsetMoveHistory = new Vector2(moveHistoryWindow.size.x, 0);

        offsetYMoveHistory = new Vector2(0, moveHistoryWindow.size.y);

        // Centred dialogs move by half the reference height plus half their own height; e.g.
        // aspect.y 597.9375 and a 300-unit dialog give a 448.97-unit slide.
        offsetMainMenu = new Vector2(0, (aspect.y + mainMenuWindow.size.y) / 2);

        offsetSelectLevel = new Vector2(0, (aspect.y + selectLevelWindow.size.y) / 2);

        offsetOptions = new Vector2(0, (aspect.y + optionsWindow.size.y) / 2);
			
        offsetGameResult = new Vector2(0, (aspect.y + gameResultWindow.size.y) / 2);
		
        offsetExitDialog = new Vector2(0, (aspect.y + exitDialogWindow.size.y) / 2);
		
        offsetLobbyDialog = new Vector2(0, (aspect.y + lobbyDialogWindow.size.y) / 2);
        
        // Negative so that OpenCustomChess lowers y by the panel height minus 4, and
        // CloseCustomChess raises it back by the same amount.
        offsetCustomChess = new Vector2(0, -customChessWindow.size.y + 4);
		
        offsetCustomView = new Vector2(0, -customViewWindow.size.y + 4);
		
        offsetThinking = new Vector2(thinkingWindow.size.x, 0);

        offsetOpponents = new Vector2(0, opponentsWindow.size.y);

        // Set preset options
        if (!optionsWindow.LoadOptions(setupOptionsPath))
        {
            // Reached when loading fails: the current option values are saved as a new file and
            // read back, so the options fields come from the file.
            Debug.Log("pas de fichier");
            optionsWindow.SaveOptions(setupOptionsPath);
            Debug.Log("fichier sauvegardé");
            // on a besoins de lire le fichier manuellement pour lire l'id des environments avant le level
            optionsWindow.LoadOptions(setupOptionsPath);
            Debug.Log("fichier lu");
        }
 
        // start timers when game is idle

        executeOnLateUpdate.Enqueue(
            () =>
            {
                // The three timers start through the queue, so each begins on a frame with no move
                // in progress, one per frame.
                StartCoroutine(MenuBarTimer());
            }
        );

        executeOnLateUpdate.Enqueue(
            () =>
            {
                StartCoroutine(CustomChessTimer());
            }
        );

        executeOnLateUpdate.Enqueue(
            () =>
            {
                StartCoroutine(CustomViewTimer());
            }
        );
    }

    // Hide menu bar 30s after it's shown, check again every 60s
    
    private IEnumerator MenuBarTimer()
    {
        // While the bar is shown, every 30 s wait ends in CloseMenuBar; if the reprieve was set,
        // that call only clears it and another 30 s follows. A hidden bar is checked every 60 s,
        // so a bar opened 1 s after a check is noticed 59 s later and hidden 30 s after that.
        for (;;) {
            while (menuBar.show)
            {
                yield return new WaitForSeconds(30f);
                CloseMenuBar();
            }
            yield return new WaitForSeconds(60f);
        }
    }


    // Hide custom chess window 10s after it's shown, check again every 15s
    
    private IEnumerator CustomChessTimer()
    {
        for (;;)
        {
            // After the 10 s wait the show flag is checked again because the panel may have been
            // closed by hand meanwhile. OpenCustomChess sets the reprieve, so the first timed
            // close after opening only clears it.
            while (customChessWindow.show)
            {
                yield return new WaitForSeconds(10f);
                if(customChessWindow.show) CloseCustomChess();
            }
            yield return new WaitForSeconds(15f);
        }
    }


    // Hide custom view window 10s after it's shown, check again every 15s
    
    private IEnumerator CustomViewTimer()
    {
        for (;;)
        {
            while (customViewWindow.show)
            {
                yield return new WaitForSeconds(10f);
                if (customViewWindow.show) CloseCustomView();
            }
            yield return new WaitForSeconds(15f);
        }
    }
 
    ///////////////////////////////////////////////////////////////// MENU BAR VIEW
	
	public void CloseMenuBar() {
		// The target is position - (offsetMenuBar + position) = -offsetMenuBar, i.e. x = -64, with
		// y = captured-pieces height when those windows are shown and 0 otherwise, whatever the
		// bar's current position.
		if(!isMenuInUse) {
			menuBar.show = false;
			
			if(whitePiecesCapturedWindow.show == true) 
				menuBar.Transform(menuBar.position - (offsetMenuBar + menuBar.position) + offsetCapturedPieces);
			else
				menuBar.Transform(menuBar.position - (offsetMenuBar + menuBar.position));
		}
		else {
			// The reprieve is used up here, so the next call does hide the bar.
			isMenuInUse = false;
		}
	}
	
	public void OpenMenuBar() {		
		menuBar.show = true;
		
		// Opening targets x = 0, with the same y rule as closing.
		if(whitePiecesCapturedWindow.show == true)
			menuBar.Transform(menuBar.position - menuBar.position + offsetCapturedPieces);
		else
			menuBar.Transform(menuBar.position - menuBar.position);
	}
	
    ///////////////////////////////////////////////////////////////// CUSTOM CHESS VIEW
    
	public void CloseCustomChess() {
        // Hides only when no reprieve is pending; ShowCustomChess clears the flag first so a user
        // close takes effect at once.
        if (!isCustomChessInUse) {
            customChessWindow.show = false;
            customChessWindow.Transform(customChessWindow.position - offsetCustomChess);
        }
        else {
            isCustomChessInUse = false;
        }
	}
	
	/// <summary>
	/// Does not set show itself; ShowCustomChess sets it before calling. The reprieve protects the
	/// panel from the next timer close.
	/// </summary>
	public void OpenCustomChess() {
        isCustomChessInUse = true;
		customChessWindow.Transform(customChessWindow.position + offsetCustomChess);
	}
	
    ///////////////////////////////////////////////////////////////// CUSTOM VIEW VIEW

	public void CloseCustomView() {
        // Same reprieve rule as CloseCustomChess, for the custom view panel.
        if (!isCustomViewInUse) {
            customViewWindow.show = false;
            customViewWindow.Transform(customViewWindow.position - offsetCustomView);
        }
        else {
            isCustomViewInUse = false;
        }
	}
	
	public void OpenCustomView() {
        isCustomViewInUse = true;
		customViewWindow.Transform(customViewWindow.position + offsetCustomView);
	}

	///////////////////////////////////////////////////////////////// SOUND
	
	public void SetAudioVolume() {
		// Cycles the volume 0 → 0.333 → 0.666 → 0.999 → 0, one step a speaker sprite. The last
		// step sums to exactly 0.999f, which <= keeps.
		if(audio.volume + 0.333f <= 0.999f)
			audio.volume += 0.333f;
		else
			audio.volume = 0.0f;
	}
	
	///////////////////////////////////////////////////////////////// CHESS GAME COMPUTING
    // update done by engine, because of network and thread play
	
    void LateUpdate() 
    {
        // Actions run in the order they were queued, one per frame, and wait while
        // gameManager.onMove is true.
        if (!gameManager.onMove && executeOnLateUpdate.Count > 0)
        {
            executeOnLateUpdate.Dequeue().Invoke();
        }
	}

	///////////////////////////////////////////////////////////////// INPUT EVENTS CALLBACK

	void Update() {
		
		// Exit game
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// ExitGame writes the options file before quitting.
			ExitGame();
		}

		// Shortcut for menu bar on pc
		
		if(Input.GetKeyDown(KeyCode.Tab)) {
			if(menuBar.show) {
				// The reprieve is cleared first so Tab hides the bar at once, even after a button
				// set it.
				isMenuInUse = false;
				CloseMenuBar();
			}
			else {
				OpenMenuBar();
			}
		}

        // Shortcut for Custom Chess on PC
        
        if(Input.GetKeyDown("c")) {
            ShowCustomChess();
        }
		 
        //Shortcut for Custom View on PC
        
        if(Input.GetKeyDown("v")) {
            ShowCustomView();
        }

        // Shortcut for RESTART on PC

        if (Input.GetKeyDown("r")) {
            // ShowExitDialog toggles, so calling it only while shown closes the dialog. The
            // restart is called directly, not through the queue.
            if (exitDialogWindow.show) {
                ShowExitDialog();
            }
            gameManager.RestartLevel(); 
        }
	
		// Mobile style tap and scroll menu bar view


		if(Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
			
			if(touch.phase == TouchPhase.Began) {
				// A drag starts only within 100 reference units of the left edge; e.g. 2126 pixels
				// wide with aspect.x 1063 gives 2 pixels per unit, so the left 200 pixels.
				if(touch.position.x <= 100.0f * (Screen.width / aspect.x)) {
					initialPosition = touch.position;
					isMenuInScroll = true;
				}
			}
			
			if(isMenuInScroll) {

				if(touch.phase == TouchPhase.Moved) {
					// The delta is measured from where the touch started, so each Moved frame
					// applies 5% of the whole drag again and the bar keeps moving while the finger
					// is held away from its start.
					deltaPosition = (touch.position - initialPosition) / (Screen.width / aspect.x);
					
					if (deltaPosition.x >= 0.0f) {
						// The clamp test uses the full delta but the step uses 5% of it, keeping x
						// in [-60, 0]: from x = -60 a 30-unit drag moves to -58.5, while a 70-unit
						// drag snaps to 0.
						if(menuBar.position.x + deltaPosition.x >= 0.0f)
							menuBar.position.x = 0;
						else
							menuBar.position.x += (deltaPosition.x) * 5e-2f;
					}
					else {
						if(menuBar.position.x + deltaPosition.x <= -60.0f)
							menuBar.position.x = -60.0f;
						else
							menuBar.position.x = menuBar.position.x + (deltaPosition.x) * 5e-2f;
					}
                    		
				}
				
				// On release Open or Close sets the final target, so a part-way drag always ends
				// fully open or fully closed.
				if(touch.phase == TouchPhase.Ended) {
					
					if(menuBar.show) {
						isMenuInScroll = false;

						// A shown bar closes on a zero or leftward drag, and a hidden one opens on
						// a zero or rightward drag.
						if(deltaPosition.x <= 0.0f)
							CloseMenuBar();
						else
							OpenMenuBar();
					}
					else {
						isMenuInScroll = false;
						
						if(deltaPosition.x >= 0.0f)
							OpenMenuBar();
						else
							CloseMenuBar();
					}
				}
			}
		}
	}
    public void UndoMove()
    {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                // Setting the reprieve keeps the menu bar open through its next timed close after
                // pressing undo.
                isMenuInUse = true;
                gameManager.UndoMove();
            }
        );
	}
	
    public void DoMove()
    {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                gameManager.DoMove();
            }
        );
    }

    public void ContinueTheDraw()
    {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                gameManager.ContinueTheDraw();
            }
        );
    }

    public void RestartLevel()
    {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                gameManager.RestartLevel();
            }
        );
    }

    public void NewGame()
    {
        // The main menu (or the dialog on top of it) toggles at once; level 1 starts later, when
        // the queue reaches it.
        ShowMainMenu();
        executeOnLateUpdate.Enqueue(
            () =>
            {
                gameManager.StartNewLevel(1);
            }
        );
    }

    public void StartNewLevel(float level)
    {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                // level is captured by the lambda and used when the action runs, not when
                // StartNewLevel was called.
                gameManager.StartNewLevel(level);
                
                // in case we issue from thread
                SetActiveCameraId(gameManager.GetActiveCameraId());

                // Saved after the camera id is updated so the file holds the new id.
                optionsWindow.SaveOptions(setupOptionsPath);
            }
        );
    }

    public void NextCamera() {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                isMenuInUse = true;
                // While the camera is still moving, nothing changes and the request is retried
                // later.
                if (!gameManager.camOnMove)
                {
                    gameManager.NextCamera();
                    optionsWindow.activeCameraId = gameManager.GetActiveCameraId();
                    // Camera ids come in pairs sharing one icon: an even id gives id/2 - 1 and an
                    // odd id gives id/2, so 1 and 2 give 0, 3 and 4 give 1, 7 and 8 give 3.
                    customViewWindow.menuElements[0].iconID = (optionsWindow.activeCameraId % 2 == 0) ? (optionsWindow.activeCameraId / 2) - 1 : optionsWindow.activeCameraId / 2;
                    Set2D3DButton();
                    optionsWindow.SaveOptions(setupOptionsPath);
                }
                else
                {
                    // The retry queues a call to NextCamera, which queues the real action again,
                    // so it lands behind any actions already waiting.
                    executeOnLateUpdate.Enqueue(
                        () =>
                        {
                            NextCamera();
                        }
                    );
                }
            }
        );
    }

    public void SwitchPlayerView() {
        SwitchPlayerView(gameManager.GetActiveCameraId());
	}

    /// <summary>
    /// camID is taken when the request is made, not when the queued action runs.
    /// </summary>
    public void SwitchPlayerView(int camID) {
        executeOnLateUpdate.Enqueue(
            () =>
            {
            isMenuInUse = true;
            gameManager.SwitchPlayerView(optionsWindow.isCamRotate);

            // Flips within the camera pair without reading back from the game manager: odd ids go
            // up one and even ids down one, so 1 becomes 2 and 8 becomes 7.
            optionsWindow.activeCameraId = (camID % 2 == 0) ? camID - 1 : camID + 1;
            optionsWindow.SaveOptions(setupOptionsPath);
            }
        );
    }
	
/////////////////////////////////////// Player Position

	public void SwitchPlayerPosition() {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                isMenuInUse = true;
                // Both flags are inverted, so they stay opposite if they were opposite before.
                optionsWindow.isFaceToFace = !optionsWindow.isFaceToFace;
                optionsWindow.isSideBySide = !optionsWindow.isSideBySide;
                gameManager.SetPlayerPosition(optionsWindow.isFaceToFace);
                SetPlayerPositionButton();
                optionsWindow.SaveOptions(setupOptionsPath);
            }
        );
    }
    
    public void SetPlayerPositionButton() {
		// The same lock and width are applied whichever player position is active.
		customViewWindow.menuElements[2].locked = true;
		customViewWindow.size.x = 194.0f;
	}
	
/////////////////////////////////////// 2D - 3D

	public void Set2D3DButton() {
		// Ids below 7 count as the 2D set and show icon 0; 7 and above show icon 1.
		if(optionsWindow.activeCameraId < 7)
			customViewWindow.menuElements[3].iconID = 0;
		else
			customViewWindow.menuElements[3].iconID = 1;
	}

    public void Switch2D3D()
    {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                isMenuInUse = true;
                // Waits for the camera like NextCamera, retrying through the queue at the end of
                // this lambda.
                if (!gameManager.camOnMove)
                {
                    // if 2d
                    if (optionsWindow.activeCameraId < 7)
                    {
                        // switch on 3d set
                        if (optionsWindow.piecesId != 4)
                        {
                            // Entering 3D forces pieces set 4; the previous set is recorded only
                            // when it is not already 4, so lastPiecesId never becomes 4 here.
                            optionsWindow.lastPiecesId = optionsWindow.piecesId;
                            optionsWindow.piecesId = gameManager.SwitchPieces(4);
                        }

                        // Camera parity is kept across the switch: odd ids go to 7 and even to 8
                        // here, and back to 1 or 2 below; e.g. 3 becomes 7, then later 1.
                        if (optionsWindow.activeCameraId % 2 == 1)
                        {
                            gameManager.SwitchCamera(7);
                        }
                        else
                        {
                            gameManager.SwitchCamera(8);
                        }
                        // The actual id is read back from the game manager instead of assuming 7
                        // or 8.
                        optionsWindow.activeCameraId = gameManager.GetActiveCameraId();

                        customViewWindow.menuElements[0].iconID = (optionsWindow.activeCameraId % 2 == 0) ? (optionsWindow.activeCameraId / 2) - 1 : optionsWindow.activeCameraId / 2;
                        customViewWindow.menuElements[3].iconID = 1;

                        optionsWindow.SaveOptions(setupOptionsPath);
                    }
                    else
                    {
                        Debug.Log("piecesId : " + optionsWindow.piecesId + " | lastPiecesId : " + optionsWindow.lastPiecesId);
                        // A pieces id other than 4 means the user picked another set while in 3D,
                        // and it is kept; a 4 is replaced by lastPiecesId unless that is also 4.
                        if (optionsWindow.piecesId != 4)
                        {
                            // keep the changed piece by user
                        }
                        else
                        {
                            if (optionsWindow.piecesId != optionsWindow.lastPiecesId)
                            {
                                //switch on previously selected set
                                optionsWindow.piecesId = gameManager.SwitchPieces(optionsWindow.lastPiecesId);
                            }
                        }
                        Debug.Log("piecesId : " + optionsWindow.piecesId + " | lastPiecesId : " + optionsWindow.lastPiecesId);

                        if (optionsWindow.activeCameraId % 2 == 1)
                        {
                            gameManager.SwitchCamera(1);
                        }
                        else
                        {
                            gameManager.SwitchCamera(2);
                        }
                        optionsWindow.activeCameraId = gameManager.GetActiveCameraId();

                        customViewWindow.menuElements[0].iconID = (optionsWindow.activeCameraId % 2 == 0) ? (optionsWindow.activeCameraId / 2) - 1 : optionsWindow.activeCameraId / 2;
                        customViewWindow.menuElements[3].iconID = 0;

                        optionsWindow.SaveOptions(setupOptionsPath);
                    }
                }
                else
                {
                    executeOnLateUpdate.Enqueue(
                        () =>
                        {
                            Switch2D3D();
                        }
                    );
                }
            }
        );
    }
    
    /// <summary>
    /// Runs at once rather than through the queue; the reprieve keeps the custom chess panel open
    /// through its next timed close.
    /// </summary>
    public void NextEnv() {
        isCustomChessInUse = true;
        // Wraps to 0 after the last texture; e.g. with 3 textures, 2 becomes 0.
        envId = (envId + 1 < envTextures.Length) ? envId + 1 : 0;
		envMaterial.mainTexture = envTextures[envId];

        optionsWindow.envId = envId;
        optionsWindow.SaveOptions(setupOptionsPath);
	}

	public void NextPieces() {
        executeOnLateUpdate.Enqueue(
            () =>
            {
            isCustomChessInUse = true;
            optionsWindow.piecesId = gameManager.NextPieces();
		    // lastPiecesId follows the new set so leaving 3D later restores this choice.
		    optionsWindow.lastPiecesId = optionsWindow.piecesId;
            optionsWindow.SaveOptions(setupOptionsPath);
            }
        );
    }
    			
    /// <summary>
    /// Same pattern as NextPieces: the game manager advances the set and returns its id, which is
    /// stored and saved.
    /// </summary>
    public void NextSquares() {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                isCustomChessInUse = true;
                optionsWindow.squaresId = gameManager.NextSquares();
                optionsWindow.SaveOptions(setupOptionsPath);
            }
        );
    }
    
    public void NextBoards() {
        executeOnLateUpdate.Enqueue(
            () =>
            {
                isCustomChessInUse = true;
                optionsWindow.boardId = gameManager.NextBoards();
                optionsWindow.SaveOptions(setupOptionsPath);
            }
        );
    }
	
	
	public void ExitGame() {
        optionsWindow.SaveOptions(setupOptionsPath);
		Application.Quit();
	}
	
	public void SetGameResult(string result) {
		gameResultWindow.ResultTxt = result;
	}
	
	// Pieces captured
	public void SetWhitePieceCaptured(int index, bool set) {
		// index must be a valid position in the window's pieceIcon array.
		whitePiecesCapturedWindow.pieceIcon[index].captured = set;
	}
	
	public void SetBlackPieceCaptured(int index, bool set) {
		blackPiecesCapturedWindow.pieceIcon[index].captured = set;
	}
	
	// Players list of moves
	
	public void SetMovesHistory(string history) {
		moveHistoryWindow.movesHistory = history;
	}
	
	public void SetLevelCaption(string caption) {
		moveHistoryWindow.Caption = caption;
	}

    // Timers

    public void ShowTimers(string txt) {
        moveHistoryWindow.timersString = txt;
    }

    public void ShowThinkingTimer(string txt)
    {
        thinkingWindow.timerString = txt;
    }

/////////////////////////////////////// Undo

	public void LockUndo() {
		menuBar.menuElements[3].locked = true;
	}
	
	public void UnlockUndo() {
		menuBar.menuElements[3].locked = false;
	}
	
/////////////////////////////////////// Player White

	public void SetPlayerWhiteAsHuman() {
		// Each player's computer flag is stored on the opposite colour's captured window. Undo is
		// unlocked when either player is human, and the computer variants lock it only when both
		// windows are marked computer.
		blackPiecesCapturedWindow.isComputer = false;
			menuBar.menuElements[3].locked = false;
	}
	
	/// <summary>
	/// Updates the game manager, the options radio pair and the labels on the main menu and result
	/// windows; passing false has the same effect on these fields as
	/// SetPlayerWhiteAsComputer(true), apart from which game manager method runs.
	/// </summary>
	public void SetPlayerWhiteAsHuman(bool set) {
        gameManager.SetPlayerWhiteAsHuman(set);
		optionsWindow.isWhiteHumanSelected = set;
		optionsWindow.isWhiteComputerSelected = !set;
		mainMenuWindow.PlayerWhiteIntellegence = ((set)?Player.PlayerIntellegenceNames.Human:Player.PlayerIntellegenceNames.Computer);
		gameResultWindow.PlayerWhiteIntellegence = ((set)?Player.PlayerIntellegenceNames.Human:Player.PlayerIntellegenceNames.Computer);
	}
	
	public void SetPlayerWhiteAsComputer() {
		blackPiecesCapturedWindow.isComputer = true;
		// Undo is locked only when the other player is also marked computer.
		if(whitePiecesCapturedWindow.isComputer) {
			menuBar.menuElements[3].locked = true;
		}
	}
	
	/// <summary>
	/// Mirror of SetPlayerWhiteAsHuman(bool) with the meaning of set reversed.
	/// </summary>
	public void SetPlayerWhiteAsComputer(bool set) {
		gameManager.SetPlayerWhiteAsComputer(set);
		optionsWindow.isWhiteHumanSelected = !set;
		optionsWindow.isWhiteComputerSelected = set;
		mainMenuWindow.PlayerWhiteIntellegence = ((set)?Player.PlayerIntellegenceNames.Computer:Player.PlayerIntellegenceNames.Human);
		gameResultWindow.PlayerWhiteIntellegence = ((set)?Player.PlayerIntellegenceNames.Computer:Player.PlayerIntellegenceNames.Human);
	}
	
/////////////////////////////////////// Player Black

	public void SetPlayerBlackAsHuman() {
		// Same cross-colour rule as the white player: the black player's flag lives on the white
		// captured window.
		whitePiecesCapturedWindow.isComputer = false;
			menuBar.menuElements[3].locked = false;
	}
	
	public void SetPlayerBlackAsHuman(bool set) {
		gameManager.SetPlayerBlackAsHuman(set);
		optionsWindow.isBlackHumanSelected = set;
		optionsWindow.isBlackComputerSelected = !set;
		mainMenuWindow.PlayerBlackIntellegence = ((set)?Player.PlayerIntellegenceNames.Human:Player.PlayerIntellegenceNames.Computer);
		gameResultWindow.PlayerBlackIntellegence = ((set)?Player.PlayerIntellegenceNames.Human:Player.PlayerIntellegenceNames.Computer);
	}
	
	public void SetPlayerBlackAsComputer() {
		whitePiecesCapturedWindow.isComputer = true;
		// Locks undo only if white is also a computer.
		if(blackPiecesCapturedWindow.isComputer) {
			menuBar.menuElements[3].locked = true;
		}
	}
	
	public void SetPlayerBlackAsComputer(bool set) {
		gameManager.SetPlayerBlackAsComputer(set);
		optionsWindow.isBlackHumanSelected = !set;
		optionsWindow.isBlackComputerSelected = set;
		mainMenuWindow.PlayerBlackIntellegence = ((set)?Player.PlayerIntellegenceNames.Computer:Player.PlayerIntellegenceNames.Human);
		gameResultWindow.PlayerBlackIntellegence = ((set)?Player.PlayerIntellegenceNames.Computer:Player.PlayerIntellegenceNames.Human);
	}

/////////////////////////////////////// Choose Engine

	public void SetEngine(string engine) {
		gameManager.SetEngine(engine);
		
		// Exact string match; any other value, including an unknown name or null, selects the
		// mouse flag, so exactly one of the three flags ends up true.
		if(engine == "Squirrel") {
			optionsWindow.isMouseSelected = false;
			optionsWindow.isSquirrelSelected = true;
			optionsWindow.isDolphinSelected = false;
		}
		else if(engine == "Dolphin") {
			optionsWindow.isMouseSelected = false;
			optionsWindow.isSquirrelSelected = false;
			optionsWindow.isDolphinSelected = true;
		}
		else {
			optionsWindow.isMouseSelected = true;
			optionsWindow.isSquirrelSelected = false;
			optionsWindow.isDolphinSelected = false;
		}
	}
	
	/// <summary>
	/// Changes the distance the options window moves on its next toggle; if called while it is
	/// open, the close moves by the new amount.
	/// </summary>
	public void AddYOffsetToOffsetOptions(float yoffset) {
		offsetOptions.y += yoffset;
	}

	/// <summary>
	/// Unlike SwitchPlayerPosition, this neither goes through the queue nor saves the file.
	/// </summary>
	public void SetPlayerPosition(bool set) {
		optionsWindow.isFaceToFace = set;
		optionsWindow.isSideBySide = !set;
		gameManager.SetPlayerPosition(optionsWindow.isFaceToFace);
		SetPlayerPositionButton();
	}
	
	public void SetJump(bool set) {
		gameManager.SetJump(set);
		optionsWindow.isJumpSelected = set;
	}
	
	public void SetShowCaptured(bool set) {
		gameManager.ShowCapturedPieces(set);
		optionsWindow.isShowCapturedSelected = set;
	}
	
	public void SetActiveCameraId(int id) {
		gameManager.SetActiveCameraId(id);
		optionsWindow.activeCameraId = id;
		customViewWindow.menuElements[0].iconID = (optionsWindow.activeCameraId % 2 == 0) ? (optionsWindow.activeCameraId / 2) - 1 : optionsWindow.activeCameraId / 2;
		Set2D3DButton();
	}

	public void SetCamAutoRotation(bool set) {
		optionsWindow.isCamAutoRotation = set;
		// Auto rotation on passes false to SetPlayerPosition, and off passes true.
		gameManager.SetPlayerPosition(!optionsWindow.isCamAutoRotation);
	}
	
	public void SetCamRotationMode(bool set) {
		// The rotate and flip flags are kept opposite.
		optionsWindow.isCamRotate = set;
		optionsWindow.isCamFlip = !set;
	}
	
	/// <summary>
	/// No range check or wrap: id must index envTextures.
	/// </summary>
	public void SetEnvId(int id) {
		envId = id;
		envMaterial.mainTexture = envTextures[envId];
		optionsWindow.envId = envId;
	}
	
	public void SetBoardId(int id) {
		gameManager.SetBoards(id);
		optionsWindow.boardId = id;
	}
	
	public void SetSquaresId(int id) {
		gameManager.SetSquares(id);
		optionsWindow.squaresId = id;
	}
	
	public void SetPiecesId(int id) {
		gameManager.SetPieces(id);
		optionsWindow.piecesId = id;
	}
	
	public void ShowSelectLevel() {
        // The level selector and the main menu slide together, and closing subtracts the same
        // offsets that opening added.
        selectLevelWindow.show = !selectLevelWindow.show;
		if(selectLevelWindow.show) {
			selectLevelWindow.Transform(selectLevelWindow.position + offsetSelectLevel);
			mainMenuWindow.Transform(mainMenuWindow.position + offsetMainMenu);

        }
		else {
			selectLevelWindow.Transform(selectLevelWindow.position - offsetSelectLevel);
			mainMenuWindow.Transform(mainMenuWindow.position - offsetMainMenu);

        }
	}
	
    

	public void StartMultiplayer() {
		// Sign-in is requested only when not already in a room; the lobby dialog toggles in both
		// cases.
		if(!lobbyDialogWindow.isInRoom) {
			gameManager.SignInAndStartMPGame();
		}
		// on met à jour l'affichage manuellement avant d'avoir recu les notifications
		ShowLobbyDialog();
	}
	
	/// <summary>
	/// Index 0 of each array feeds the black captured window and index 1 the white one, so both
	/// arrays need at least two entries.
	/// </summary>
	public void SetMultiplayer(bool iamwhite, string[] avatarsURL, string[] displayNames) {
		gameResultWindow.isMultiplayer = true;
		
		thinkingWindow.isMultiplayer = true;
		// Picks index 1 when this player is white and index 0 otherwise.
		thinkingWindow.opponentName = displayNames[((!iamwhite)?0:1)];
		
		blackPiecesCapturedWindow.isMultiplayer = true;
        blackPiecesCapturedWindow.LoadImage(avatarsURL[0], iamwhite);
        blackPiecesCapturedWindow.displayName = displayNames[0];
		
		whitePiecesCapturedWindow.isMultiplayer = true;
        whitePiecesCapturedWindow.LoadImage(avatarsURL[1], !iamwhite);
        whitePiecesCapturedWindow.displayName = displayNames[1];
    }

	public void SetOpponentAvatar(bool iamwhite, Texture2D avatar) {
		// When this player is white the opponent's avatar goes on the white captured window, and
		// otherwise on the black one; SetOpponentName follows the same rule.
		if(iamwhite) {
			whitePiecesCapturedWindow.SetAvatar(avatar);
		}
		else {
			blackPiecesCapturedWindow.SetAvatar(avatar);
		}
	}
	
	public void SetOpponentName(bool iamwhite, string name) {
		if(iamwhite) {
			whitePiecesCapturedWindow.displayName = name;
		}
		else {
			blackPiecesCapturedWindow.displayName = name;
		}
	}
	
	public void UnsetMultiplayer() {
		whitePiecesCapturedWindow.isMultiplayer = false;
		blackPiecesCapturedWindow.isMultiplayer = false;
		
		thinkingWindow.isMultiplayer = false;
	}
	
	////////////// services gpg

	public bool IsAuthenticated(bool state) {
		// A C# assignment evaluates to the stored value, so each of these four methods returns the
		// state it was given.
		return lobbyDialogWindow.isAuthenticated = state;
	}
	
	public bool IsInRoom(bool state) {
		return lobbyDialogWindow.isInRoom = state;
	}
	
	public bool OnAuthentication(bool state) {
		return lobbyDialogWindow.onAuthentication = state;
	}
	
	public bool OnMatchmaking(bool state) {
		return lobbyDialogWindow.onMatchmaking = state;
	}

	////////////// end services gpg
	
	public void SignInAndStartMPGame() {
		gameManager.SignInAndStartMPGame();
	}
	
	public void SignOut() {
		gameManager.SignOut();
	}
	
	public void LeaveRoom() {
		gameManager.LeaveRoom();
	}
	
	public void SetLobbyMessage(string msg) {
		lobbyDialogWindow.lobbyMessage = msg;
	}
	
	public void ShowLobbyDialog() {
		// Toggles like ShowSelectLevel; StartMultiplayer calls this to update the display before
		// any notifications arrive.
		lobbyDialogWindow.show = !lobbyDialogWindow.show;
		
		if(lobbyDialogWindow.show) {
			lobbyDialogWindow.Transform(lobbyDialogWindow.position + offsetLobbyDialog);
			mainMenuWindow.Transform(mainMenuWindow.position + offsetMainMenu);
		}
		else {
			lobbyDialogWindow.Transform(lobbyDialogWindow.position - offsetLobbyDialog);
			mainMenuWindow.Transform(mainMenuWindow.position - offsetMainMenu);
		}
	}
	
	public void ShowOptions() {
        optionsWindow.show = !optionsWindow.show;
		if(optionsWindow.show) {
			optionsWindow.Transform(optionsWindow.position + offsetOptions);
			mainMenuWindow.Transform(mainMenuWindow.position + offsetMainMenu);
		}
		else {
			optionsWindow.Transform(optionsWindow.position - offsetOptions);
			mainMenuWindow.Transform(mainMenuWindow.position - offsetMainMenu);
            // Options are written only when the window closes, not on each change inside it.
            optionsWindow.SaveOptions(setupOptionsPath);
        }
	}
	
	public void ShowMainMenu() {
		// Sets the menu bar reprieve before anything else.
		isMenuInUse = true;
		
		// Acts as a back button: the first open dialog in the order select level, options, exit,
		// lobby is toggled closed, and that toggle also brings the main menu back.
		if(selectLevelWindow.show) {
			ShowSelectLevel();
		}
		else if(optionsWindow.show) {
			ShowOptions();
		}
		else if(exitDialogWindow.show) {
			ShowExitDialog();
		}
		else if(lobbyDialogWindow.show) {
			ShowLobbyDialog();
		}
		else if(gameResultWindow.show) {
			// Closing the result window, then recursing, reaches the final branch because the
			// result window is now hidden, so the main menu toggles in the same call.
			ShowGameResult(gameResultWindow.Mode);
			ShowMainMenu ();
		}
		else {
			mainMenuWindow.show = !mainMenuWindow.show;
			if(mainMenuWindow.show) {
				mainMenuWindow.Transform(mainMenuWindow.position + offsetMainMenu);
			}
			else {
				mainMenuWindow.Transform(mainMenuWindow.position - offsetMainMenu);
			}
		}
	}

    public void SetShowOpponents(string title, bool set)
    {
        opponentsWindow.Title = title;
        // The title is always set, but the window moves only when its state differs, so repeated
        // calls with the same value do not shift it twice.
        if (opponentsWindow.show != set)
        {
            ShowOpponents();
        }
    }

    /// <summary>
    /// Toggles the opponents window, moving it down by its own height when shown and back up when
    /// hidden.
    /// </summary>
    public void ShowOpponents() {
        opponentsWindow.show = !opponentsWindow.show;
        if (opponentsWindow.show) {
            opponentsWindow.Transform(opponentsWindow.position + offsetOpponents);
        }
        else {
            opponentsWindow.Transform(opponentsWindow.position - offsetOpponents);
        }
    }

	public void SetShowCapturedPieces(bool set) {
        whitePiecesCapturedWindow.show = set;
		blackPiecesCapturedWindow.show = whitePiecesCapturedWindow.show;
        optionsWindow.isCapturedWindowShown = whitePiecesCapturedWindow.show;

        // Only the true case moves windows; false just stores the flags and leaves positions as
        // they are. Nothing is saved here.
        if (whitePiecesCapturedWindow.show) {
			// The bar moves down by the captured height and its size shrinks by the same amount,
			// so its far edge stays where it was.
			menuBar.Transform(menuBar.position + offsetCapturedPieces, menuBar.size - offsetCapturedPieces);
			moveHistoryWindow.Transform(moveHistoryWindow.position + offsetCapturedPieces);
			thinkingWindow.Transform(thinkingWindow.position + offsetCapturedPieces);
			blackPiecesCapturedWindow.Transform(blackPiecesCapturedWindow.position + offsetCapturedPieces);
			whitePiecesCapturedWindow.Transform(whitePiecesCapturedWindow.position + offsetCapturedPieces);
		}
	}
	
	/// <summary>
	/// Toggle form of SetShowCapturedPieces that also moves everything back on hide and saves the
	/// choice.
	/// </summary>
	public void ShowCapturedPieces() {
		isMenuInUse = true;
		
		whitePiecesCapturedWindow.show = !whitePiecesCapturedWindow.show;
		blackPiecesCapturedWindow.show = whitePiecesCapturedWindow.show;
		
		if(whitePiecesCapturedWindow.show) {
			menuBar.Transform(menuBar.position + offsetCapturedPieces, menuBar.size - offsetCapturedPieces);
			moveHistoryWindow.Transform(moveHistoryWindow.position + offsetCapturedPieces);
			thinkingWindow.Transform(thinkingWindow.position + offsetCapturedPieces);
			blackPiecesCapturedWindow.Transform(blackPiecesCapturedWindow.position + offsetCapturedPieces);
			whitePiecesCapturedWindow.Transform(whitePiecesCapturedWindow.position + offsetCapturedPieces);
		}
		else {
			menuBar.Transform(menuBar.position - offsetCapturedPieces, menuBar.size + offsetCapturedPieces);
			moveHistoryWindow.Transform(moveHistoryWindow.position - offsetCapturedPieces);
			thinkingWindow.Transform(thinkingWindow.position - offsetCapturedPieces);
			blackPiecesCapturedWindow.Transform(blackPiecesCapturedWindow.position - offsetCapturedPieces);
			whitePiecesCapturedWindow.Transform(whitePiecesCapturedWindow.position - offsetCapturedPieces);
		}
		
        optionsWindow.isCapturedWindowShown = whitePiecesCapturedWindow.show;
        optionsWindow.SaveOptions(setupOptionsPath);
	}
	
	/// <summary>
	/// Like SetShowCapturedPieces, only the true case moves windows and the file is not written.
	/// </summary>
	public void SetShowMoveHistory(bool set) {
        moveHistoryWindow.show = set;
        optionsWindow.isMoveHistoryWindowShown = moveHistoryWindow.show;

        if (moveHistoryWindow.show) {
			// The history window slides left by its width while the thinking window moves down by
			// the history height.
			moveHistoryWindow.Transform(moveHistoryWindow.position - offsetMoveHistory);
			thinkingWindow.Transform(thinkingWindow.position + offsetYMoveHistory);
		}
	}

    public void ShowMoveHistory() {
		isMenuInUse = true;
		moveHistoryWindow.show = !moveHistoryWindow.show;
		
		if(moveHistoryWindow.show) {
			// Same movement as SetShowMoveHistory, reversed when hiding, followed by saving the
			// choice.
			moveHistoryWindow.Transform(moveHistoryWindow.position - offsetMoveHistory);
			thinkingWindow.Transform(thinkingWindow.position + offsetYMoveHistory);
		}
		else {
			moveHistoryWindow.Transform(moveHistoryWindow.position + offsetMoveHistory);
			thinkingWindow.Transform(thinkingWindow.position - offsetYMoveHistory);
		}
        optionsWindow.isMoveHistoryWindowShown = moveHistoryWindow.show;
        optionsWindow.SaveOptions(setupOptionsPath);
	}
	
	public void ShowGameResult() {
		ShowGameResult(0);
	}
	
	public void ShowGameResult(int mode) {
		// Mode is stored before the toggle, so a closing call also overwrites it.
		gameResultWindow.Mode = mode;
		gameResultWindow.show = !gameResultWindow.show;
		
		if(gameResultWindow.show) {
			// The result window moves by subtracting its offset, the opposite direction from the
			// dialogs that open with the main menu.
			gameResultWindow.Transform(gameResultWindow.position - offsetGameResult);
		}
		else {
			gameResultWindow.Transform(gameResultWindow.position + offsetGameResult) ;
		}
	}
	
	/// <summary>
	/// The two custom panels exclude each other: opening one toggles the other closed, and the
	/// recursion stops because the other call takes its closing branch.
	/// </summary>
	public void ShowCustomChess() {
		customChessWindow.show = !customChessWindow.show;
		
		if(customChessWindow.show) {
            OpenCustomChess();
            if (customViewWindow.show) {
                ShowCustomView();
            }
		}
		else {
            // The reprieve is cleared so CloseCustomChess hides the panel now instead of consuming
            // the flag.
            isCustomChessInUse = false;
            CloseCustomChess();
		}
	}
	
	/// <summary>
	/// Mirror of ShowCustomChess for the custom view panel.
	/// </summary>
	public void ShowCustomView() {
		customViewWindow.show = !customViewWindow.show;
		
		if(customViewWindow.show) {
            OpenCustomView();
            if (customChessWindow.show) {
                ShowCustomChess();
            }
		}
		else {
            isCustomViewInUse = false;
            CloseCustomView();
        }
	}

	/// <summary>
	/// The exit dialog and the main menu slide together, like the level selector.
	/// </summary>
	public void ShowExitDialog() {
		exitDialogWindow.show = !exitDialogWindow.show;
		if(exitDialogWindow.show) {
			exitDialogWindow.Transform(exitDialogWindow.position + offsetExitDialog);
			mainMenuWindow.Transform(mainMenuWindow.position + offsetMainMenu);
		}
		else {
			exitDialogWindow.Transform(exitDialogWindow.position - offsetExitDialog);
			mainMenuWindow.Transform(mainMenuWindow.position - offsetMainMenu);
		}
	}
	
	public void ShowThinking(bool show) {
		// The icon colour follows the side to move on every call, even when visibility does not
		// change.
		if(Game.PlayerToPlay.Colour == Player.PlayerColourNames.Black)
			thinkingWindow.menuElements[0].black = true;
		else
			thinkingWindow.menuElements[0].black = false;
		
		// Moves only on a real change, sliding left by its width when shown, so repeated calls
		// with the same value leave it in place.
		if(thinkingWindow.show != show) {
			thinkingWindow.show = show;
			if(thinkingWindow.show) {
				thinkingWindow.Transform(thinkingWindow.position - offsetThinking);
            }
			else {
				thinkingWindow.Transform(thinkingWindow.position + offsetThinking);
			}
		}
	}

}
