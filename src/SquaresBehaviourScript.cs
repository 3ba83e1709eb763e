/*
 * Holds the highlight materials that child squares read from this parent, picking white or black
 * by the square's own colour when it is marked as a move target.
 */
using UnityEngine;
using ChessEngine.Model;

public class SquaresBehaviourScript : MonoBehaviour 
{
	public Material matWhiteSelected;
	
	public Material matBlackSelected;
		
	#region geteter&setter
	
	//matWhiteSelected
	public Material MatWhiteSelected 
	{ 
		get 
		{ 
			return matWhiteSelected; 
		} 
		set 
		{ 
			matWhiteSelected = value; 
		}
	}
	
	//matBlackSelected
	public Material MatBlackSelected 
	{ 
		get 
		{ 
			return matBlackSelected; 
		} 
		set 
		{ 
			matBlackSelected = value; 
		}
	}
	
	#endregion
}
