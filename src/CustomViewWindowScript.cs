using UnityEngine;

/// <summary>
/// CustomViewWindowScript is the class responsible for handling the Custom View window
/// </summary>          
public class CustomViewWindowScript : MenuWindowScript
{
    // Serializable class, to save all the needed options
    [System.Serializable]
    public class MenuElement
    {
        public Texture2D[] icon;
        public int iconID;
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
        // Same off-screen starting point below the screen as the other bottom windows.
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
        if (show || (!show && (currentPosition.x != position.x || currentPosition.y != position.y || currentSize.x != size.x || currentSize.y != size.y)))
        {
            // Close window button
            GUI.Box(new Rect(size.x - 33, 3, 30, 20), string.Empty);
            if (GUI.Button(new Rect(size.x - 33, 3, 30, 20), ". X .."))
            {
                Manager.ShowCustomView();
                Audio.Play();
            }

            // Show all the menu elements
            int j = 0;
            for (int i = 0; i < menuElements.Length; i++)
            {
                // Only unlocked elements get a slot, so buttons stay contiguous with no gaps.
                if (!menuElements[i].locked)
                {
                    GUI.Box(new Rect(1 + j * 64, 22, 64, 64), string.Empty);
                    // iconID picks the icon currently shown for this element and must be a valid
                    // index into icon.
                    if (GUI.Button(new Rect(1 + j * 64, 22, 64, 64), menuElements[i].icon[menuElements[i].iconID]) && menuElements[i].script != null)
                    {
                        // Sends only the method name; parameters is not used.
                        menuElements[i].script.SendMessage(menuElements[i].function);
                        Audio.Play();
                    }
                    j++;
                }
            }
        }
    }
}
