using UnityEngine;

/// <summary>
/// CustomChessWindowScript is the class responsible for handling the Custom Chess window
/// </summary>          
public class CustomChessWindowScript : MenuWindowScript
{
    // Serializable class, to save all the needed options
    [System.Serializable]
    public class MenuElement
    {
        public Texture2D icon;
        public bool locked;
        public GameObject script;
        public string function;
        public string[] parameters;
    }

    // Variables accesibles desde el inspector
    public MenuElement[] menuElements;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        currentSize = size;
        // Starts centred horizontally and just below the screen bottom (y = aspect.y), hidden
        // until shown.
        position = new Vector2((aspect.x - size.x) / 2, aspect.y);
        currentPosition = position;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    protected override void WindowFunction(int windowID)
    {
        // The window is drawn while shown, and also while hidden until its position and size reach
        // their targets, so the closing slide animation stays visible.
        if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
        {
            // Close window button
            GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);
            if (GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X .."))
            {
                // ShowCustomChess is called here to close the window, so it presumably toggles
                // visibility.
                Manager.ShowCustomChess();
                Audio.Play();
            }

            // Show all the menu elements
            int j = 0;
            for (int i = 0; i < menuElements.Length; i++)
            {
                // Locked elements take no slot; j packs the visible ones left to right in 64-pixel
                // cells.
                if (!menuElements[i].locked)
                {
                    GUI.Box(new Rect(1 + j * 64, 22, 64, 64), string.Empty);
                    if (GUI.Button(new Rect(1 + j * 64, 22, 64, 64), menuElements[i].icon) && menuElements[i].script != null)
                    {
                        // Calls the method named in function on the target object; parameters is
                        // never passed.
                        menuElements[i].script.SendMessage(menuElements[i].function);
                        Audio.Play();
                    }
                    j++;
                }
            }
        }
    }
}
