using UnityEngine;

/// <summary>
/// MenuBarScript is the class responsible for handling the Menu Bar
/// </summary>          
public class MenuBarScript : MenuWindowScript
{
    // Serializable class, to save all the needed options
    [System.Serializable]
    public class MenuElement
    {
        public Texture icon;
        public bool locked;
        public GameObject script;
        public string function;
        public string[] parameters;
    }

    // Variables accesibles desde el inspector
    public Texture sliderIcon;
    public MenuElement[] menuElements;

	// Use this for initialization
    protected override void Start()
    {
        base.Start();
        // The bar fills the full screen height.
        size.y = aspect.y;
        currentSize = size;
        // Starts shifted left by its own width, so only the area from position.x onward shows once
        // it slides in.
        currentPosition = new Vector2(position.x - size.x, position.y);
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    protected override void WindowFunction(int windowID)
    {
        // Show all the menu elements
        int j = 0;
        for (int i = 0; i < menuElements.Length; i++)
        {
            if (!menuElements[i].locked)
            {
                // Icons stack in 64-pixel rows, skipping locked elements.
                if (GUI.Button(new Rect(0, j * 64, 64, 64), menuElements[i].icon) && menuElements[i].script != null)
                {
                    menuElements[i].script.SendMessage(menuElements[i].function);
                    Audio.Play();
                }
                j++;
            }
        }
        // The slider strip sits just right of the 64-pixel icon column and stretches over the
        // current height.
        GUI.DrawTexture(new Rect(64, 0, 16, currentSize.y), sliderIcon, ScaleMode.StretchToFill); 
    }
}
