using UnityEngine;
using System.Collections;
using System;
using GooglePlayGames;
using ChessEngine.Model;
using System.Text;

/// <summary>
/// Animates and selects one chess piece; it needs a PiecesBehaviourScript on a parent object for
/// its materials, speed, audio and events.
/// </summary>
public class PieceBehaviourScript : MonoBehaviour 
{
	private Renderer renderer;
	
	private Material[] mat;

	private Material matSelected;

	private Material matCheck;

	private Material matCheckMate;

	private bool selected;

	private bool inCheck;

	private bool inCheckMate;

	private GameObject square;
	
	private bool doMoveAudio = true;
	
	private Piece piece;
	
	private Moves possibleMoves;

	private bool onMove;

	private float distance;

	private Vector3 from;

	private Vector3 to;

	private Vector3 center;

	private float startTime;

	private PiecesBehaviourScript piecesBehaviour;

	// Use this for initialization
	void Start () 
	{
		 renderer = GetComponent<Renderer>();

		 // The renderer's shared materials are kept so the normal look can be restored after a
		 // selected, check or checkmate material has been shown.
		 mat = renderer.sharedMaterials;
		
		piecesBehaviour = GetComponentInParent<PiecesBehaviourScript>();
			
		 matSelected = piecesBehaviour.MatSelected;

		 matCheck = piecesBehaviour.MatCheck;
		
		 // The checkmate look comes from the parent's capturable material.
		 matCheckMate = piecesBehaviour.MatCapturable;
	}
	
	// Update is called once per frame
	void Update () 
	{
			
	}
	
	//DoMove
	private IEnumerator DoMove()
	{
		//While the piece has not reached its target
		while(onMove)
		{
			// Elapsed time times Speed gives the distance covered so far; with a Speed of 100 and
			// 0.05 s gone, that is 5 units.
			float distCovered = (Time.time - startTime) * piecesBehaviour.Speed;
            
			float fracJourney = distCovered;
			
			// A zero distance would divide by zero, so the raw distance covered is used as the
			// fraction and the piece counts as already there.
			if(distance != 0)
			{
				fracJourney = distCovered / distance;
			}
			
			// A zero center means MoveTo chose a straight move rather than a jump.
			if(center.magnitude == 0)
			{
				//Jump from position to the target position
				transform.position = Vector3.Lerp(from, to, fracJourney);
			}
			else
			{
				//Jump from position to the target position with an arc
				transform.position = Vector3.Slerp(from, to, fracJourney);
				
				transform.position += center;
			}
			
			//If the piece has reached its target, stop
			if(transform.position == square.transform.position)
			{
				// The square takes ownership of the piece only on arrival, so during the animation
				// neither square refers to it.
				square.GetComponent<SquareBehaviourScript>().Piece = this.gameObject;
				
				onMove = false;
				
				if(doMoveAudio)
				{
					piecesBehaviour.Audio.PlayOneShot(piecesBehaviour.moveAudio);
				}
				
				// PiecePositionChanged fires once per completed move, after the sound.
				piecesBehaviour.SendPiecePositionChangeEvent();
			}
			
			// Waits one frame before the next step.
			yield return null;
		}

	}
	
	//Moves the piece from a square to another
	public void MoveTo(GameObject targetSquare, bool jump)
	{
		MoveTo(targetSquare, jump, true);
	}
	
	/// <summary>
	/// doAudio set to false keeps the move sound silent.
	/// </summary>
	public void MoveTo(GameObject targetSquare, bool jump, bool doAudio)
	{
		doMoveAudio = doAudio;
		
		distance = (targetSquare.transform.position - transform.position).magnitude;	
		if(jump)
		{
			// The arc center begins at the midpoint of the two squares and is then lowered further
			// the longer the move is; a distance of 25 lowers it by 8 units.
			center = (transform.position + targetSquare.transform.position) * 0.5f;

			if(distance < 10)
			{
				center -= new Vector3(0, 2, 0);
			}
			else if(distance < 20)
			{
				center -= new Vector3(0, 4, 0);
			}
			else if(distance < 30)
			{
				center -= new Vector3(0, 8, 0);
			}
			else if(distance < 40)
			{
				center -= new Vector3(0, 16, 0);
			}
			else if(distance < 50)
			{
				center -= new Vector3(0, 24, 0);
			}
			else if(distance < 60)
			{
				center -= new Vector3(0, 32, 0);
			}
			else if(distance < 70)
			{
				center -= new Vector3(0, 40, 0);
			}
			else
			{
				center -= new Vector3(0, 48, 0);
			}
		}
		else
		{
			center = new Vector3(0, 0, 0);
		}
		
		// Both ends are stored relative to center so that Slerp in DoMove rotates around it.
		from = this.transform.position - center;
		to = targetSquare.transform.position - center;

		startTime = Time.time;
		
		// The old square is cleared now, while the new one only gets the piece in DoMove once it
		// arrives.
		if(square != null)
		{	
			square.GetComponent<SquareBehaviourScript>().Piece = null;
		}
		
		square = targetSquare;
		
		// PieceOnMove fires before the animation starts, and PiecePositionChanged fires after it
		// ends.
		piecesBehaviour.SendPieceOnMoveEvent();
		
		onMove = true;
		
		StartCoroutine(DoMove());
	}

	//On Touch Event
	public void OnTouch()
	{
		//If the game is not look to move and if the board is in miniature mode (it must be the case if this piece has been selected) and the piece is in play
		//If the game is look to move or the board is not in miniature mode, the event action should be sent to the parent object
		if (piece.IsInPlay && piecesBehaviour.Speed < 100)
		{
			//If this piece is the target of a selected piece for a capture or a permutation
			if (square != null && square.GetComponent<SquareBehaviourScript>().Selected)
			{	
				//Get the selected piece
				GameObject selectedPiece = piecesBehaviour.GetComponentInParent<ChessManager>().getSelectedPiece();

				//If this piece is defined
				if (selectedPiece != null)
				{	
					//Get the possible moves collection of the selected piece
					Moves movesCollect = selectedPiece.GetComponent<PieceBehaviourScript>().PossibleMoves;
					
					//For every possible move in that collection
					foreach (Move move in movesCollect)
					{	
						//If the move target the square of this piece
						if (move.To == square.GetComponent<SquareBehaviourScript>().Square)
						{	
							//Change the color of this piece
							if (piece.IsInPlay && !selected)
							{
								// The captured piece drops its highlight and goes back to its
								// check, checkmate or normal look before the move is made.
								if (inCheck && !inCheckMate)
								{
									renderer.material = matCheck;	
								}
								else if (inCheckMate)
								{
									renderer.material = matCheckMate;	
								}
								else
								{
									renderer.materials = mat;							
								}
							}	
							
							//Make the move
							Game.MakeAMove(move.Name, move.Piece, move.To);

							// The move has already been made, so the selected piece is deselected
							// and its target squares are cleared.
							selectedPiece.GetComponent<PieceBehaviourScript>().Selected = false;
							selectedPiece.GetComponent<PieceBehaviourScript>().HidePossibleMoves();

							if (ChessManager.Multiplayer && ChessManager.Connected)
							{
								// The message is byte 2, followed by the UTF-8 names of the from
								// and to squares. Every player gets it through a reliable send.
								byte[] msg = Encoding.UTF8.GetBytes(move.From.Name + move.To.Name);

								byte[] b = new byte[msg.Length + 1];

								b[0] = 2; // For the move message

								Array.Copy(msg, 0, b, 1, msg.Length);

								PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, b);
							}

							// Only the first move that targets this square is made.
							break;

						}
					}	
				}
	
				
				
			}
			else if (piece.Player.Intellegence == Player.PlayerIntellegenceNames.Human && piece.Player == Game.PlayerToPlay)
			{
				//Desleect every other piece
				PieceBehaviourScript[] pieces = piecesBehaviour.GetComponentsInChildren<PieceBehaviourScript>();
		
				// Touching a piece clears every other piece's selection and target highlights, so
				// only one piece is ever selected at a time.
				for (int i = 0; i < pieces.Length; i++)
				{
					if (!this.Equals(pieces[i]))
					{	
						pieces[i].Selected = false;
						pieces[i].HidePossibleMoves();
					}
				}
		
				//Selection of this piece
				Selected = !Selected;
		
				//Find its possible moves
				if (selected)
				{
						ShowPossibleMoves();
				}
				else
				{
					HidePossibleMoves();
				}
				
				piecesBehaviour.Audio.Play();
			}
		}
	}
	
	
	#region getter&setter
	
	//InCheck
	public bool InCheck
	{
		get
		{
			return inCheck;
		}
		set
		{
			if (inCheck != value)
			{
				inCheck = value;
								
				// The check sound plays only when the state turns on, and only while Speed is
				// below 100.
				if(value)
				{
					renderer.material = matCheck;
					
					if(piecesBehaviour.Speed < 100)
					{
						piecesBehaviour.Audio.PlayOneShot(piecesBehaviour.checkAudio);
					}
				}
				else
				{
					// Clearing check always restores the normal materials, even if the piece is
					// still selected or checkmated.
					renderer.materials = mat;
				}
			}
		}
	}
	
	//InCheckMate
	public bool InCheckMate
	{
		get
		{
			return inCheckMate;
		}
		set
		{
			if (inCheckMate != value) 
			{
				inCheckMate = value;

				if (value) 
				{
					renderer.material = matCheckMate;
					
					//Play check audio
					piecesBehaviour.Audio.PlayOneShot(piecesBehaviour.checkAudio);
				}
				else 
				{
					// Clearing checkmate always restores the normal materials, even if the piece
					// is still in check.
					renderer.materials = mat;
				}
			}
		}
	}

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

				// On deselect, checkmate wins over check, and check wins over the normal look.
				if (!selected)
				{
					if (inCheck && !inCheckMate)
					{
						renderer.material = matCheck;	
					}
					else if (inCheckMate)
					{
						renderer.material = matCheckMate;	
					}
					else 
					{
						renderer.materials = mat;
					}
					
				}
				else 
				{
					renderer.material = matSelected;
				}
			}
		}
	}
	
	//Used to save the state of the square when piece are gettting back on their position after 3D representation is back to normal
	public void SetMaterial(Material[] materials)
	{
		renderer.sharedMaterials = materials;
		
		mat = renderer.sharedMaterials;
		
		if (inCheck && !inCheckMate)
		{
			renderer.material = matCheck;	
		}
		else if (inCheckMate)
		{
			renderer.material = matCheckMate;	
		}
		else if (selected)
		{
			renderer.material = matSelected;		
		}
		else
		{
			renderer.materials = mat;
		}
	}	

	//Piece
	public Piece Piece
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
	public GameObject Square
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
	
	public Moves PossibleMoves
	{
		get
		{
			return possibleMoves;
		}
	}
	
	#endregion
	
	
	//Search for every move the piece can do
	public void ShowPossibleMoves()
	{
		// The moves are generated only once per selection, and calling this again does nothing
		// until HidePossibleMoves clears the list.
		if (possibleMoves == null)
		{	
			possibleMoves = new Moves();
		
			piece.GenerateLegalMoves(possibleMoves);
			
			for (int i = 0; i < possibleMoves.Count; i++)
			{	
				string name = possibleMoves[i].To.Name;
				
				// The target squares are looked up by name in the ChessManager square table, so
				// every move's target name must be a key in it.
				GameObject tileTo = piecesBehaviour.GetComponentInParent<ChessManager>().Squares[name];
				
				tileTo.GetComponent<SquareBehaviourScript>().Selected = true;
			}			
		}
	}
	
	//End the search for every move the piece can do
	public void HidePossibleMoves()
	{
		if (possibleMoves != null)
		{
			for (int i = 0; i < possibleMoves.Count; i++)
			{	
				string name = possibleMoves[i].To.Name;
				
				GameObject tileTo = piecesBehaviour.GetComponentInParent<ChessManager>().Squares[name];
				
				tileTo.GetComponent<SquareBehaviourScript>().Selected = false;
			}
			
			// A null list marks the piece as having no shown moves, which lets ShowPossibleMoves
			// generate them again.
			possibleMoves = null;
		}
	}
	
	
}
