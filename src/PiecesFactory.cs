using UnityEngine;
using System;
using System.Collections.Generic;
using ChessEngine.Model;

/// <summary>
/// Builds one side's 16 pieces as children of this object, keyed by piece identifier code. Codes 0
/// to 15 are white and 16 to 31 are black.
/// </summary>
public class PiecesFactory : MonoBehaviour
{

	[Serializable]
	public class PiecePrefabs 
	{
		public GameObject pawn, rook, knight, bishop, queen, king;
	}

	[Serializable]
	public class PieceMeshs 
	{
		public Mesh pawn, rook, knight, bishop, queen, king;
		public Material[] materials;
	}

	public PiecePrefabs piecePrefabs;

	public Material[] material;

	public PieceMeshs[] meshs;

	public int meshID;

	private Dictionary<Piece.PieceIdentifierCodes, GameObject> pieces;

	public bool white = true;

	private CameraBehaviourScript.CameraNames currentCamera = CameraBehaviourScript.CameraNames.White_Camera;

	//Registered if pieces have been adjusted after the switch from miniature to 3D
	private bool isAlreadyAdjusted = true;

	
	void Awake() 
	{
		BuildPieces();
	}	
	
	//Build the 16 pieces
	public void BuildPieces()
	{
		// Each call replaces the dictionary, so SetMesh and AdjustRotation only ever reach the
		// pieces from the most recent build.
		pieces = new Dictionary<Piece.PieceIdentifierCodes, GameObject>();
		
		int iBegin;
		
		int iEnd;
		
		//If we're building white pieces, start at index 0 and end at 15 of the board's array
		if (white)
		{
			iBegin = 0;
			iEnd = 16;
		}
		else
		{
			iBegin = 16;
			iEnd = 32;
		}
		
		// The suffixes array is indexed by identifier code, so it needs an entry for every code
		// from 0 to 31.
		string prefix = white ? "White_" : "Black_";

		string[] suffixes = new string[]
		{
			"_B",
			"_W",
			"_B",
			"_W",
			"_B",
			"_W",
			"_B",
			"_W",
			"_a",
			"_b",
			"_c",
			"_d",
			"_e",
			"_f",
			"_g",
			"_h",
			"_W",
			"_B",
			"_W",
			"_B",
			"_W",
			"_B",
			"_W",
			"_B",
			"_a",
			"_b",
			"_c",
			"_d",
			"_e",
			"_f",
			"_g",
			"_h",
		};

		//Build stack of pieces
		for (int i = iBegin; i < iEnd; i++) 
		{
			float x, z;

			//If it is a piece of the first line
			if (i < 8 || (i > 15 && i < 24))
			{
				//Get the x and z position
				if (i < 16)
				{
					// The back rank starts at x = -7, and each piece moves 2 units along x per
					// file, so the rook at code 7 ends up at x = 7.
					x = -7; z = -7;
				}
				else 
				{
					x = -7; z = 7;
				}

				switch (i)
				{
					
					//Build the rooks
					case 0: case 16:
						
						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.rook);
						
						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);

						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Rook" + suffixes[i];

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].rook;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].rook;

						break;

					case 7: case 23:
						x += 14;

						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.rook);

						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);
						
						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Rook" + suffixes[i];
						
						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].rook;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].rook;

						break;

					//Build the knights
					case 1: case 17:
						x += 2;
						
						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.knight);
						
						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);
						
						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Knight" + suffixes[i];
						
						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].knight;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].knight;

						break;

					case 6: case 22:
						x += 12;
						
						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.knight);

						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);

						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Knight" + suffixes[i];
						
						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].knight;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].knight;

						break;

					//Build the bishops
					case 2: case 18:
						x += 4;
						
						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.bishop);
						
						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);

						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Bishop" + suffixes[i];
						
						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].bishop;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].bishop;

						break;
						
					case 5: case 21:
						x += 10;
						
						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.bishop);
						
						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);
						
						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Bishop" + suffixes[i];

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].bishop;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].bishop;

						break;
					
					//Build the queens
					case 3: case 19:
						x += 6;
						
						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.queen);
						
						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);

						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Queen" + suffixes[i];

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].queen;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].queen;

						break;
						
					//Build the kings
					case 4: case 20:
						x += 8;
						
						pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.king);
						
						pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);
						
						pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "King" + suffixes[i];

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].king;

						pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].king;

						break;	
				}
			}
			//Else, it is a piece of the second line
			else
			{			
				//Get the x and z position
				
				if (i < 16)
				{
					// Pawns sit one rank inside the back rank. Code 11 gives x = -7 + 2 * 3 = -1.
					x = -7 + 2 * (i - 8); z = -5;
				}
				else 
				{
					x = -7 + 2 * (i - 24); z = 5;
				}
				
				//Build the pawns
				pieces[(Piece.PieceIdentifierCodes)i] = Instantiate(piecePrefabs.pawn);
				
				//Set the local position of the pawn
				pieces[(Piece.PieceIdentifierCodes)i].transform.position = new Vector3(x, 0, z);
				
				pieces[(Piece.PieceIdentifierCodes)i].name = prefix + "Pawn" + suffixes[i];

				pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].pawn;

				pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].pawn;
			}
			
			//Add piece as a child of the square manager
			pieces[(Piece.PieceIdentifierCodes)i].transform.parent = transform;
			
		}
	}
	
	//Updates the pieces meshs to the next on in the array
	public void NextMesh()
	{
		// Wraps around to 0 after the last mesh set.
		SetMesh(meshID + 1 < meshs.Length ? meshID + 1 : 0);
	}
	
	//Switches to a specific mesh
	public void SwitchMesh(int id)
	{
		// Any id outside the meshs array falls back to 0.
		SetMesh(id < meshs.Length && id >= 0 ? id : 0);
	}
	
	//Sets the meshes of the given id
	public void SetMesh(int id)
	{
		meshID = id;

		int iBegin;

		int iEnd;
			
		//If we're building white pieces, start at index 0 and end at 15 of the board's array
		if (white)
		{
			iBegin = 0;
			iEnd = 16;
		}
		else
		{
			iBegin = 16;
			iEnd = 32;
		}
		
		for (int i = iBegin; i < iEnd; i++) 
		{	
			if (i < 8 || (i > 15 && i < 24))
			{
				switch (i)
				{
				case 0: case 7: case 16: case 23:
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].rook;
						
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].rook;
					break;
					
				case 1: case 6: case 17: case 22:
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].knight;
						
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].knight;
					break;
					
				case 2: case 5: case 18: case 21:
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].bishop;
						
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].bishop;
					break;
					
				case 3: case 19:
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].queen;
						
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].queen;
					break;
					
				case 4: case 20:
					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].king;

					pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].king;
					break;
				}
			}
			else
			{
				pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshFilter>().mesh = meshs[meshID].pawn;
					
				pieces[(Piece.PieceIdentifierCodes)i].GetComponent<MeshCollider>().sharedMesh = meshs[meshID].pawn;
			}
			
			// Mesh set 4 uses its own materials and a 3D rotation. Every other set shares the
			// material array.
			if (meshID == 4)
			{
				pieces[(Piece.PieceIdentifierCodes)i].GetComponent<PieceBehaviourScript>().SetMaterial(meshs[meshID].materials);
			}
			else
			{
				pieces[(Piece.PieceIdentifierCodes)i].GetComponent<PieceBehaviourScript>().SetMaterial(material);
			}
			//Executed only when pieces become 3D, except for the first time, when it was already correct from the start from the awake
			if (meshID == 4)
			{				
				// Under 4, pieces of the side opposite the current camera's colour turn 180
				// degrees to face that camera, unless set 4 was already on and they face it.
				if (isAlreadyAdjusted && (((currentCamera == CameraBehaviourScript.CameraNames.White_Camera || currentCamera == CameraBehaviourScript.CameraNames.White_Camera_Ortho || currentCamera == CameraBehaviourScript.CameraNames.White_Top_Camera_Perspec || currentCamera == CameraBehaviourScript.CameraNames.White_Top_Camera_Ortho) && i > 15) || ((currentCamera == CameraBehaviourScript.CameraNames.Black_Camera || currentCamera == CameraBehaviourScript.CameraNames.Black_Camera_Ortho || currentCamera == CameraBehaviourScript.CameraNames.Black_Top_Camera_Perspec || currentCamera == CameraBehaviourScript.CameraNames.Black_Top_Camera_Ortho) && i < 16)))
				{
						pieces[(Piece.PieceIdentifierCodes)i].transform.Rotate(new Vector3(0, 180, 0));
				}
			}
			else
			{
				//Executed only when pieces go back to miniature and only for a camera position which has been changed before
				if (!isAlreadyAdjusted)
				{
					if (((currentCamera == CameraBehaviourScript.CameraNames.White_Camera || currentCamera == CameraBehaviourScript.CameraNames.White_Camera_Ortho || currentCamera == CameraBehaviourScript.CameraNames.White_Top_Camera_Perspec || currentCamera == CameraBehaviourScript.CameraNames.White_Top_Camera_Ortho) && i > 15) || ((currentCamera == CameraBehaviourScript.CameraNames.Black_Camera || currentCamera == CameraBehaviourScript.CameraNames.Black_Camera_Ortho || currentCamera == CameraBehaviourScript.CameraNames.Black_Top_Camera_Perspec || currentCamera == CameraBehaviourScript.CameraNames.Black_Top_Camera_Ortho) && i < 16))
					{
							pieces[(Piece.PieceIdentifierCodes)i].transform.Rotate(new Vector3(0, 180, 0));
					}
				}
			}
		}
		
		//Used to register the state of the pieces rotation regarding the switch from miniature to 3D
		if (meshID == 4)
		{
			isAlreadyAdjusted = false;
		}
		else
		{
			isAlreadyAdjusted = true;
		}
	}
	
	#region getter&setter

	//CurrentCamera
	public CameraBehaviourScript.CameraNames CurrentCamera
	{
		get 
		{
			return currentCamera;
		}
		set 
		{
			// An odd difference between the two enum values is taken as a switch to the other
			// colour's camera. This relies on the order of CameraNames.
			if (Math.Abs(currentCamera - value) % 2 == 1)
			{
				AdjustRotation();
			}
			
			currentCamera = value;
		}
	}
	
	//Set directly the current camera
	public void SetCurrentCamera(CameraBehaviourScript.CameraNames value)
	{
		currentCamera = value;
	}
	
	#endregion
	
	//Adjust the rotation of the pieces in the 3D mode when the player swith from black to white
	private void AdjustRotation()
	{
		// Outside mesh set 4, the pieces are only marked as having no rotation to undo.
		if (meshID == 4)
		{
			int iBegin;

			int iEnd;
				
			//If we're building white pieces, start at index 0 and end at 15 of the board's array
			if (white)
			{
				iBegin = 0;
				iEnd = 16;
			}
			else
			{
				iBegin = 16;
				iEnd = 32;
			}
			
			for (int i = iBegin; i < iEnd; i++) 
			{
				pieces[(Piece.PieceIdentifierCodes)i].transform.Rotate(new Vector3(0, 180, 0));
			}
		
			isAlreadyAdjusted = false;
		}
		else
		{
			isAlreadyAdjusted = true;
		}

	}
	
}
