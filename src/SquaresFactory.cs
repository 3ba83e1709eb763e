using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SquaresFactory is the class responsible for creating the squares used in
/// the chess board.
/// </summary>          
public class SquaresFactory : MonoBehaviour
{
    // Serializable class, used to know the prefabs we will use to build the squares
    [System.Serializable]
    public class SquarePrefabs
    {
        public GameObject White;
        public GameObject Black;
    }

    // Variable accesible from the inspector 
    public SquarePrefabs squarePrefabs;
    
    // Serializable class, used to know which materials to apply to the squares
    [System.Serializable]
    public class SquareMaterials
    {
        public Material White;
        public Material Black;
        public Material WhiteSelected;
        public Material BlackSelected;
    }

    // Variable that must be accesible from the inspector 
    public SquareMaterials squareMaterials;

    // Serializable class, used to set the textures used for the squares
    [System.Serializable]
    public class SquareTextures
    {
        public Texture2D White;
        public Texture2D Black;
        public Texture2D WhiteBase;
        public Texture2D BlackBase;
    }

    // Variable accesible from the inspector 
    public SquareTextures[] squareTextures;
    // Variable accesible from the inspector 
    public int squareTextureID = 0;

    // Variable that must be accesible from the inspector 
    public GameObject board;

    // Variable that must be accesible from the inspector 
    public Texture2D[] boardTextures;

    // Variable accesible from the inspector 
    public int boardTextureID = 0;

    // Dictionary of the game squares and their positions
    private Dictionary<string, GameObject> squares;
    
    // Script attached to the square objects to manage their states
    private SquaresBehaviourScript script;

    private void Awake()
    {
        // Squares are built before the script lookup, so nothing here depends on order, but
        // SetSquareTexture needs both to have run.
        BuildSquares();
        script = this.gameObject.GetComponent<SquaresBehaviourScript>();
    }

    // Function to instantiate the square gameObjects
    private void BuildSquares()
    {
        // Keys run "a1" to "h8", 64 entries; SetSquareTexture looks up the same keys and throws if
        // one is missing.
        squares = new Dictionary<string, GameObject>();

        // Auxiliary variables
        float xPos = -7f;
        float zAngle = 0f;
        // Color alternates per square and flips once more per column, so a1 starts dark and a2 is
        // light, giving the checker pattern without computing (file + rank) parity.
        bool swapColor = false;

        // Columns a to h step x by 2 from -7, so the 8 columns span -7..7 and centre the board on
        // the origin; rows do the same along z.
        foreach (char c in "abcdefgh")
        {
            float zPos = -7f;
            
            for (int i = 1; i <= 8; i++)
            {
                // Concatenation of letters and numbers, to obtain the square IDs
                string slug = c.ToString() + i.ToString();
                
                // Create a square gameObjet and add it to the squares dictionary
                squares[slug] = Instantiate(swapColor ? squarePrefabs.White : squarePrefabs.Black, 
                                new Vector3(xPos, 0f, zPos), 
                                Quaternion.identity) as GameObject;
                // The 270° x rotation lays the prefab flat; the z angle cycles 0, 90, 180, 270
                // square by square so repeated textures don't line up.
                squares[slug].transform.Rotate(270f, zAngle, 0);

                // Apply the appropiate material to the square
                squares[slug].GetComponent<Renderer>().sharedMaterial = swapColor ? squareMaterials.White : squareMaterials.Black;

                // Make the squares children of the board game object
                squares[slug].transform.parent = this.transform;
                squares[slug].name = "Square_" + slug;

                // Add the bahaviour script of the square
                squares[slug].AddComponent<SquareBehaviourScript>();
                
                // Update z position to create the next square
                zPos += 2f;
                
                // Set zangle cycling the possible positions
                zAngle = zAngle + 90f == 360f ? 0 : zAngle + 90f;

                // Next square must have a different color than the new square
                swapColor = !swapColor;
            }
           // Update x position to create the next square row
            xPos += 2f;
        
            // Set zangle cycling the possible positions
            zAngle = zAngle + 90f == 360f ? 0 : zAngle + 90f;
	        // Next square must have a different color than the new square
	        swapColor = !swapColor;
	    }
    }

    // Change the texture of the squares
    public int NextSquareTexture()
    {
        // Wraps to 0 after the last entry; with three texture sets the IDs run 0, 1, 2, 0.
        SetSquareTexture(squareTextureID + 1 < squareTextures.Length ? squareTextureID + 1 : 0);
        return squareTextureID;
    }
    
    // Change the texture of the squares
    public void SetSquareTexture(int id)
    {
        // No range check: id must lie in 0..squareTextures.Length-1 or the indexing below throws.
        squareTextureID = id;
        
        // These materials are shared assets, so changing mainTexture repaints every square using
        // them at once.
        squareMaterials.White.mainTexture = squareTextures[squareTextureID].White;
        squareMaterials.Black.mainTexture = squareTextures[squareTextureID].Black;
        squareMaterials.WhiteSelected.mainTexture = squareTextures[squareTextureID].WhiteBase;
        squareMaterials.BlackSelected.mainTexture = squareTextures[squareTextureID].BlackBase;

        // The selected-state materials are handed to the behaviour script so highlights use the
        // new textures too.
        script.MatWhiteSelected = squareMaterials.WhiteSelected;
        script.MatBlackSelected = squareMaterials.BlackSelected;

        // Update the materials of the squares
        bool swapColor = false;

        // Walks squares in the same order and with the same color flips as BuildSquares, so each
        // square keeps its original light or dark color.
        foreach (char c in "abcdefgh")
        {
            for (int i = 1; i <= 8; i++)
            {
                // Concatenation of letters and numbers, to obtain the square IDs
	            string slug = c.ToString() + i.ToString();

                // Apply the appropiate material to the square
                squares[slug].GetComponent<SquareBehaviourScript>().SetMaterial(swapColor ? squareMaterials.White : squareMaterials.Black);

                // Next square must have a different color than the new square
	            swapColor = !swapColor;
	        }

	        // Next square must have a different color than the new square
	        swapColor = !swapColor;
	    }
    }

    // Change the texture of the board
    public int NextBoardTexture()
    {
        // Wraps to 0 after the last board texture, in the same way as the square textures.
        SetBoardTexture(boardTextureID + 1 < boardTextures.Length ? boardTextureID + 1 : 0);
        return boardTextureID;
    }

    // Change the texture of the board
    public void SetBoardTexture(int id)
    {
        boardTextureID = id;
        // Writes to the shared material, so every object using that material changes too.
        board.GetComponent<Renderer>().sharedMaterial.mainTexture = boardTextures[boardTextureID];
    }

}
