using UnityEngine;
using ChessEngine.Model;
using System;
using GooglePlayGames;
using System.Text;

/// <summary>
/// One board square, which holds the piece standing on it and its engine Square. Touches pass to
/// the piece unless the square is a highlighted target.
/// </summary>
public class SquareBehaviourScript : MonoBehaviour 
{
	//Components
	private Renderer renderer;
	
	//Properties
	private SquaresBehaviourScript parent;

	private Material mat;
	
	private bool selected;
	
	private GameObject piece;
	
	private Square square;

	// Use this for initialization
	void Start () 
	{
		parent = GetComponentInParent<SquaresBehaviourScript>();

		renderer = GetComponent<Renderer>();

		// Reading renderer.material creates a per-renderer instance, and that instance is kept as
		// the unhighlighted look.
		mat = renderer.material;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	//Set a material to the SquareBehaviour obj
	public void SetMaterial(Material material)
	{
		renderer.sharedMaterial = material;
		
		// The new material becomes the unhighlighted look, and a highlighted square keeps its
		// highlight on top of it.
		mat = renderer.sharedMaterial;
		
		if (selected)
		{
			// The highlight colour follows the engine square's colour, so Square must be set
			// before the square is selected.
			renderer.material = (square.Colour == ChessEngine.Model.Player.PlayerColourNames.White) ? parent.matWhiteSelected : parent.matBlackSelected;	
		}
	}

	//OnTouch event 
	public void OnTouch()
	{
		//If this square is selected
		if (selected)
		{
			//Get the selected piece
			GameObject selectedPiece = parent.GetComponentInParent<ChessManager>().getSelectedPiece();

			//If this piece is defined, 
			if (selectedPiece != null)
			{
				//Get the possible moves collection of the selected piece
				Moves movesCollect = selectedPiece.GetComponent<PieceBehaviourScript>().PossibleMoves;
				
				//For every possible move in that collection
				foreach (Move move in movesCollect)
				{	
					//If the move target this square
					if (move.To == square)
					{
						//Make the move
						Game.MakeAMove(move.Name, move.Piece, move.To);

						selectedPiece.GetComponent<PieceBehaviourScript>().Selected = false;
						selectedPiece.GetComponent<PieceBehaviourScript>().HidePossibleMoves();

						if (ChessManager.Multiplayer && ChessManager.Connected)
						{
							// Same message layout as the piece-capture path in
							// PieceBehaviourScript: byte 2, then the from and to square names.
							byte[] msg = Encoding.UTF8.GetBytes(move.From.Name + move.To.Name);
							
							byte[] b = new byte[msg.Length + 1];
							
							b[0] = 2; // For the move message
							
							Array.Copy(msg, 0, b, 1, msg.Length);
							
							PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, b);
						}

						break;
						
					}
				}
			}
		}		
		else
		{
			//Else events is set to the contained piece (if there is one)
			if (piece != null)
			{
				piece.GetComponent<PieceBehaviourScript>().OnTouch();
			}
		}
	}
	
	#region getter&setter	
	
	//Selected
	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{	
			if (selected != value)
			{
				selected = value;
				
				// Deselecting puts back the material stored in Start or SetMaterial.
				renderer.material = (value ? ((square.Colour == ChessEngine.Model.Player.PlayerColourNames.White) ? parent.matWhiteSelected : parent.matBlackSelected) : mat);
			}
		}
	}

	//Piece
	public GameObject Piece
	{
		get
		{
			return piece;
		}
		set 
		{
			piece = value;
		}
	}
	
	//Square
	public Square Square
	{
		get
		{
			return square;
		}
		set
		{
			square = value;
		}
	}
	
	#endregion
}
