using UnityEngine;
using UnityEngine.UI;

public class AudioBehaviourScript : MonoBehaviour
{
    // Variables accesibles desde el inspector
    public Sprite[] audioSprites;
    public int spriteId = 0;
    
    // Componentes de la escena asociados a este control
    private Image img;

    // Use this for initialization
	void Start () {
        img = this.GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
	
    }

    // Function to toggle audio status
    public void SwitchSprite()
    {
        // Cycles through the sprites and wraps to 0; with two sprites the index goes 0, 1, 0.
        if (spriteId < audioSprites.Length - 1)
            spriteId++;
        else
            spriteId = 0;
        
        // img is set in Start, so calling this before Start has run throws.
        img.sprite = audioSprites[spriteId];
    }
}
