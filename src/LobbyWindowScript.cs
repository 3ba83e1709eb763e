/*
 * Draws the online-play lobby. Its message and buttons depend on four flags set from outside:
 * isAuthenticated, isInRoom, onMatchmaking and onAuthentication. On each pass WindowFunction picks
 * one of five button layouts from these flags and forwards clicks to Manager's sign-in, sign-out,
 * room and dialog calls, playing Audio after each. The window starts above the top edge.
 */
using UnityEngine;

/// <summary>
/// LobbyWindowScript is the class responsible for handling the Lobby window
/// </summary>          
public class LobbyWindowScript : MenuWindowScript
{
    // Variables públicas
    public bool isAuthenticated;
    public bool isInRoom;
    public bool onAuthentication;
    public bool onMatchmaking;
    /// <summary>
    /// Shown in the message box; the default text fits the initial state, in which isAuthenticated
    /// is false.
    /// </summary>
    public string lobbyMessage = "You are not signed in.";

    // Variables privadas
    private GUIStyle myButtonStyle;
    private GUIStyle myBoxStyle;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        speed = 40f;
        currentSize = size;
        // Centred horizontally and placed fully above the top edge, at y = -size.y.
        position = new Vector2((aspect.x - size.x) / 2, 0 - size.y);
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
        // Contents stay drawn while show is set, or until currentPosition and currentSize reach
        // position and size.
        if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
        {
            // Background texture
            GUI.Box(new Rect(10, 22, size.x - 20, size.y - 32), string.Empty);

            // Lobby window text
            GUI.Box(new Rect(20, 32, size.x - 40, size.y - 107), lobbyMessage, myBoxStyle);

            // Answer buttons
            if (isAuthenticated)
            {
                // isInRoom is checked before onMatchmaking, so being in a room wins when both are
                // set.
                if (isInRoom)
                {
                    // Leave game button
                    if (GUI.Button(new Rect(25, 95, 150, 50), "Leave the game", myButtonStyle))
                    {
                        // Leaving a room calls LeaveRoom only and keeps the sign-in.
                        Manager.LeaveRoom();
                        Audio.Play();
                    }

                    // Close Window button
                    if (GUI.Button(new Rect(225, 95, 100, 50), "Close", myButtonStyle))
                    {
                        // The Close buttons only call ShowLobbyDialog and leave the sign-in and
                        // room state as they are.
                        Manager.ShowLobbyDialog();
                        Audio.Play();
                    }
                }
                else
                {
                    if (onMatchmaking)
                    {
                        // Sign out button
                        if (GUI.Button(new Rect(25, 95, 150, 50), "Sign out", myButtonStyle))
                        {
                            // During matchmaking, sign-out first leaves the room and then signs
                            // out.
                            Manager.LeaveRoom();
                            Manager.SignOut();
                            Audio.Play();
                        }

                        // Cancel button
                        if (GUI.Button(new Rect(225, 95, 100, 50), "Cancel", myButtonStyle))
                        {
                            Manager.LeaveRoom();
                            Audio.Play();
                        }
                    }
                    else
                    {
                        // Start an Online game button
                        if (GUI.Button(new Rect(25, 95, 150, 50), "Start an\nOnline Game", myButtonStyle))
                        {
                            // The same call serves both this signed-in Start button and the
                            // signed-out Sign in button.
                            Manager.SignInAndStartMPGame();
                            Audio.Play();
                        }

                        // Close Window button
                        if (GUI.Button(new Rect(225, 95, 100, 50), "Close", myButtonStyle))
                        {
                            Manager.ShowLobbyDialog();
                            Audio.Play();
                        }
                    }
                }
            }
            else
            {
                // While authentication is pending, only Cancel is drawn, in the right-hand slot,
                // and it cancels by signing out.
                if (onAuthentication)
                {
                    // Cancel button
                    if (GUI.Button(new Rect(225, 95, 100, 50), "Cancel", myButtonStyle))
                    {
                        Manager.SignOut();
                        Audio.Play();
                    }
                }
                else
                {
                    // Sign in button
                    if (GUI.Button(new Rect(25, 95, 150, 50), "Sign in", myButtonStyle))
                    {
                        Manager.SignInAndStartMPGame();
                        Audio.Play();
                    }

                    // Close Window button
                    if (GUI.Button(new Rect(225, 95, 100, 50), "Close", myButtonStyle))
                    {
                        Manager.ShowLobbyDialog();
                        Audio.Play();
                    }
                }
            }

            // Close window button
            GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);
            if (GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X .."))
            {
                Manager.ShowLobbyDialog();
                // Unlike the Close buttons, the X also ends any pending step. A sign-in in
                // progress is cancelled with SignOut, or else matchmaking is cancelled with
                // LeaveRoom; onAuthentication is checked first.
                if (onAuthentication) Manager.SignOut();
                else if (onMatchmaking) Manager.LeaveRoom();
                Audio.Play();
            }
        }
    }
}
