/*
 * Asks for confirmation before leaving the game. Start places the window above the top edge and
 * builds size-18 copies of the skin styles; WindowFunction draws the question and sends each
 * button to Manager, then plays Audio.
 */
using UnityEngine;

/// <summary>
/// ExitWindowScript is the class responsible for handling the Exit window
/// </summary>          
public class ExitWindowScript : MenuWindowScript
{
    // Variables privadas
    private GUIStyle myButtonStyle;
    private GUIStyle myBoxStyle;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        speed = 40f;
        currentSize = size;
        // Centred horizontally and fully above the top edge: with aspect.x 800 and size.x 300, x
        // is 150 and y is -size.y.
        position = new Vector2((aspect.x - size.x) / 2, 0 - size.y);
        currentPosition = position;
        // A copied style, so setting fontSize here leaves skin's own button style unchanged.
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
        // Contents stay drawn while show is set, or until currentPosition and currentSize have
        // reached position and size.
        if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
        {
            // Background texture
            GUI.Box(new Rect(10, 22, size.x - 20, size.y - 32), string.Empty);

            // Exit window text
            GUI.Box(new Rect(20, 32, size.x - 40, size.y - 107), "Do you want to leave the game?", myBoxStyle);

            // Leave button
            if (GUI.Button(new Rect(25, 95, 140, 50), "Yes", myButtonStyle))
            {
                Manager.ExitGame();
                Audio.Play();
            }

            // Cancel button
            if (GUI.Button(new Rect(175, 95, 110, 50), "No", myButtonStyle))
            {
                // No and the X button make the same call.
                Manager.ShowExitDialog();
                Audio.Play();
            }

            // Close window button
            GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);
            if (GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X .."))
            {
                Manager.ShowExitDialog();
                Audio.Play();
            }
        }
    }
}
