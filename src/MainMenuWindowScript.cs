/*
 * Draws the main menu as a column of buttons whose first two entries are rewritten on each pass
 * from the player setup. menuElements[0] reflects the configured player types held in this window.
 * menuElements[1] reflects the live ChessEngine.Model.Game players and is hidden for a human-only
 * game, and the window height is recomputed to fit. A click sends the element's function name with
 * SendMessage to its script object, then plays Audio.
 */
using UnityEngine;

/// <summary>
/// MainMenu is the class responsible for handling the MainMenu window
/// </summary>          
public class MainMenuWindowScript : MenuWindowScript
{
    // Serializable class, to save all the needed options
    [System.Serializable]
    public class MenuElement
    {
        public Texture icon;
        public string label;
        public bool locked;
        public GameObject script;
        /// <summary>
        /// Name of the method invoked through SendMessage on script when the button is clicked; an
        /// entry with a null script draws a button that does nothing.
        /// </summary>
        public string function;
        public string[] parameters;
    }

    // Variables accesibles desde el inspector
    public MenuElement[] menuElements;

    // Variables privadas
    private GUIStyle myButtonStyle;
    private GUIStyle myOtherButtonStyle;

    // Variables públicas
    public ChessEngine.Model.Player.PlayerIntellegenceNames PlayerWhiteIntellegence { get; set; }
    public ChessEngine.Model.Player.PlayerIntellegenceNames PlayerBlackIntellegence { get; set; }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        speed = 40f;
        currentSize = size;
        // Starts centred horizontally and above the top edge.
        position = new Vector2((aspect.x - size.x) / 2, 0 - size.y);
        currentPosition = position;
        myButtonStyle = new GUIStyle(skin.button);
        myButtonStyle.fontSize = 18;
        // Menu entries use left alignment, while the Close button uses the skin's default
        // alignment.
        myButtonStyle.alignment = TextAnchor.MiddleLeft;
        myOtherButtonStyle = new GUIStyle(skin.button);
        myOtherButtonStyle.fontSize = 18;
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
            // Check if current mode is non-pure human
            if (PlayerWhiteIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human && PlayerBlackIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human)
            {
                // Indices 0 and 1 are rewritten on every pass, so menuElements must hold at least
                // two entries. Human against human starts a new game directly; otherwise the entry
                // opens level selection.
                menuElements[0].label =  "New Game\n<size=11>Human vs Human</size>";
                menuElements[0].function = "NewGame";
            }
            else
            {
                menuElements[0].label = "Start a Level\n<size=11>" + (PlayerWhiteIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + " vs " + (PlayerBlackIntellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + "</size>";
                menuElements[0].function = "ShowSelectLevel";
                menuElements[1].locked = false;
            }

            // Check if current mode is human-only
            if (ChessEngine.Model.Game.PlayerWhite.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human && ChessEngine.Model.Game.PlayerBlack.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human)
            {
                menuElements[1].locked = true;
                // The height gives 60 for each visible entry plus a fixed 95: with four entries it
                // is 275 when the restart entry is hidden and 335 when it is shown.
                size.y = 95 + 60 * (menuElements.Length - 1);
            }
            else
            {
                menuElements[1].locked = false;
                size.y = 95 + 60 * menuElements.Length;
                menuElements[1].label = "Restart Level " + ChessEngine.Model.Game.DifficultyLevel.ToString() + "\n<size=11>" + (ChessEngine.Model.Game.PlayerWhite.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + " vs " + (ChessEngine.Model.Game.PlayerBlack.Intellegence == ChessEngine.Model.Player.PlayerIntellegenceNames.Human ? "Human" : "Computer") + "</size>";
            }
            
            // Background texture
            GUI.Box(new Rect(10, 22, size.x - 20, size.y - 87), string.Empty);
            
            // Submenu options
            int j = 0;
            for (int i = 0; i < menuElements.Length; i++)
            {
                if (!menuElements[i].locked)
                {
                    // j counts only unlocked entries, so a hidden entry leaves no gap; rows sit at
                    // y 30, 90, 150 and so on.
                    if (GUI.Button(new Rect((size.x - 200) / 2, 30 + j++ * 60, 200, 50), new GUIContent(menuElements[i].label, menuElements[i].icon), myButtonStyle) && menuElements[i].script != null)
                    {
                        if (i == 1)
                        {
                            // For the restart entry with a computer player configured,
                            // ShowMainMenu is called before the message is sent.
                            if (PlayerWhiteIntellegence != ChessEngine.Model.Player.PlayerIntellegenceNames.Human || PlayerBlackIntellegence != ChessEngine.Model.Player.PlayerIntellegenceNames.Human)
                            {
                                Manager.ShowMainMenu();
                            }
                        }
                        menuElements[i].script.SendMessage(menuElements[i].function);
                        Audio.Play();
                    }
                }
            }
            
            // Close button
            GUI.Box(new Rect(size.x - 110, size.y - 60, 100, 50), string.Empty);
            // Close and the X button make the same call.
            if (GUI.Button(new Rect(size.x - 110, size.y - 60, 100, 50), "Close", myOtherButtonStyle))
            {
                Manager.ShowMainMenu();
                Audio.Play();
            }

            // Close window button
            GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);
            if (GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X .."))
            {
                Manager.ShowMainMenu();
                Audio.Play();
            }
        }
    }
}
