/*
 * Shows the end-of-game result and offers next steps: options, a new game or level, a restart or
 * continue, or an online game. Callers set ResultTxt, the two configured player types,
 * isMultiplayer and Mode. On every pass WindowFunction rebuilds two button captions, compares
 * them, and draws one or two action buttons whose clicks go to Manager. Several buttons clear
 * isMultiplayer after acting.
 */
using UnityEngine;

/// <summary>
/// GameResultWindowScript is the class responsible for handling the Game Result window
/// </summary>          
public class GameResultWindowScript : MenuWindowScript
{
    // Variables públicas
    public string ResultTxt { get; set; }
    /// <summary>
    /// The configured player types decide the first caption and action; the live
    /// ChessEngine.Model.Game players decide the second instead.
    /// </summary>
    public ChessEngine.Model.Player.PlayerIntellegenceNames PlayerWhiteIntellegence { get; set; }
    public ChessEngine.Model.Player.PlayerIntellegenceNames PlayerBlackIntellegence { get; set; }
    public bool isMultiplayer;
    /// <summary>
    /// When not multiplayer, a value above zero turns the second button and the close button into
    /// calls to ContinueTheDraw.
    /// </summary>
    public int Mode { get; set; }

    // Variables privadas
    private string txt1;
    private string txt2;
    private GUIStyle myButtonStyle;
    private GUIStyle myBoxStyle;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        speed = 40f;
        currentSize = size;
        // Starts centred horizontally and just below the bottom edge, at y = aspect.y.
        position = new Vector2((aspect.x - size.x) / 2, aspect.y);
        currentPosition = position;
        myButtonStyle = new GUIStyle(skin.button);
        myButtonStyle.fontSize = 18;
        myBoxStyle = new GUIStyle(skin.box);
        myBoxStyle.fontSize = 18;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    protected override void WindowFunction(int windowID)
    {
        // Drawn while show is set, or until currentPosition and currentSize reach position and
        // size.
        if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
        {
            // Background texture
            GUI.Box(new Rect(10, 22, size.x - 20, size.y - 87), string.Empty);

            // Victory message
            GUI.Box(new Rect(20, 32, size.x - 40, size.y - 107), ResultTxt, myBoxStyle);

            // Options button
            GUI.Box(new Rect(size.x - 410, size.y - 60, 100, 50), string.Empty);
            if (GUI.Button(new Rect(size.x - 410, size.y - 60, 100, 50), "Options", myButtonStyle))
            {
                Manager.ShowGameResult();
                Manager.ShowMainMenu();
                Manager.ShowOptions();
                Audio.Play();
            }

            // Answer buttons
            if (PlayerWhiteIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human && PlayerBlackIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human)
            {
                // Caption for the configured pair: human against human offers a plain new game,
                // and any computer side offers level selection.
                txt1 = "New Game\n<size=11>Human vs Human</size>";
            }
            else
            {
                txt1 = "Start a Level\n<size=11>" + (PlayerWhiteIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + " vs " + (PlayerBlackIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + "</size>";
            }

            if (isMultiplayer)
            {
                txt2 = "Start an\nOnline Game";
            }
            else
            {
                // This caption follows the live game players instead, so it can differ from txt1
                // when the two pairs disagree.
                if (ChessEngine.Model.Game.PlayerWhite.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human && ChessEngine.Model.Game.PlayerBlack.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human)
                {
                    if (Mode > 0) txt2 = "Continue";
                    else txt2 = "New Game\n<size=11>Human vs Human</size>";
                }
                else
                {
                    if (Mode > 0) txt2 = "Continue";
                    else txt2 = "Restart Level " + ChessEngine.Model.Game.DifficultyLevel.ToString() + "\n<size=11>" + (ChessEngine.Model.Game.PlayerWhite.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + " vs " + (ChessEngine.Model.Game.PlayerBlack.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + "</size>";
                }
            }

            // The captions match only when both pairs are human against human, Mode is zero or
            // less and isMultiplayer is false. In that case both buttons would start the same
            // Human vs Human game, so a single button is drawn instead of two.
            if (!txt1.Equals(txt2))
            {
                GUI.Box(new Rect(size.x - 305, size.y - 60, 140, 50), string.Empty);
                if (GUI.Button(new Rect(size.x - 305, size.y - 60, 140, 50), txt1, myButtonStyle))
                {
                    Manager.ShowGameResult();
                    // Branches on the configured types, matching txt1: a human pair starts a game
                    // at once through StartNewLevel(1f), and otherwise the main menu and level
                    // selection are opened.
                    if (PlayerWhiteIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human && PlayerBlackIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human)
                    {
                        Manager.StartNewLevel(1f);
                    }
                    else
                    {
                        Manager.ShowMainMenu();
                        Manager.ShowSelectLevel();
                    }
                    isMultiplayer = false;
                    Audio.Play();
                }

                GUI.Box(new Rect(size.x - 160, size.y - 60, 150, 50), string.Empty);
                if (GUI.Button(new Rect(size.x - 160, size.y - 60, 150, 50), txt2, myButtonStyle))
                {
                    // Unlike the other buttons, this one passes Mode to ShowGameResult.
                    Manager.ShowGameResult(Mode);

                    // Branches exactly as txt2 was built, so the action matches its caption.
                    if (isMultiplayer)
                    {
                        Manager.ShowMainMenu();
                        Manager.StartMultiplayer();
                    }
                    else
                    {
                        if (ChessEngine.Model.Game.PlayerWhite.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human && ChessEngine.Model.Game.PlayerBlack.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human)
                        {
                            if (Mode > 0) Manager.ContinueTheDraw();
                            else Manager.StartNewLevel(1f);
                        }
                        else
                        {
                            if (Mode > 0) Manager.ContinueTheDraw();
                            else Manager.RestartLevel();
                        }
                        // isMultiplayer is cleared only on the offline path; the online path
                        // leaves it set.
                        isMultiplayer = false;
                    }
                    Audio.Play();
                }
            }
            else
            {
                // Placed in the same slot as the second button of the two-button layout.
                GUI.Box(new Rect(size.x - 160, size.y - 60, 150, 50), string.Empty);
                if (GUI.Button(new Rect(size.x - 160, size.y - 60, 150, 50), txt1, myButtonStyle))
                {
                    Manager.ShowGameResult();
                    Manager.StartNewLevel(1f);
                    isMultiplayer = false;
                    Audio.Play();
                }
            }

            // Close window button
            GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);
            if (GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X .."))
            {
                Manager.ShowGameResult();
                // Closing drops the multiplayer flag, or offline with Mode above zero calls
                // ContinueTheDraw; otherwise it only calls ShowGameResult.
                if (isMultiplayer) isMultiplayer = false;
                else if (Mode > 0) Manager.ContinueTheDraw();
                Audio.Play();
            }

        }
    }
}
