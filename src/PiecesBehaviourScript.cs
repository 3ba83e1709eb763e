/*
 * Holds the materials, sound clips, audio source and speed that each child piece reads from its
 * parent, and raises the events a piece fires when it starts moving and when it lands on its
 * target square.
 */
using UnityEngine;

public class PiecesBehaviourScript : MonoBehaviour
{
	public Material matSelected;

	public Material matCheck;
	
	public Material matCapturable;
	
	public AudioClip moveAudio;
	
	public AudioClip checkAudio;
	
	private AudioSource audio;
	
	/// <summary>
	/// Pieces also use this as their movement speed in units per second; only while it is below 100
	/// are touches accepted and the check sound played when a piece enters check.
	/// </summary>
	public int speed = 100;
	
	public delegate void GameEvent();
	
	public event GameEvent PiecePositionChanged;
	
	public event GameEvent PieceOnMove;

	
	//Send a PiecePositionChanged event
	public void SendPiecePositionChangeEvent()
	{
		PiecePositionChanged();
	}
	
	//Send a PieceOnMove event
	public void SendPieceOnMoveEvent()
	{
		PieceOnMove();
	}
	
	#region getter&setter
	
	void Awake()
	{
		audio = GetComponent<AudioSource>();
	}
	
	//Audio
	public AudioSource Audio
	{
		get
		{
			return audio;
		}
	}
	
	//Speed
	public int Speed
	{
		get
		{
			return speed;
		}
		set
		{
			speed = value;
		}
	}

	//MatSelected
	public Material MatSelected
	{
		get 
		{
			return matSelected;
		}
	}

	//MatCheck
	public Material MatCheck
	{
		get 
		{
			return matCheck;
		}
	}
	
	//MatCapturable
	public Material MatCapturable
	{
		get 
		{
			return matCapturable;
		}
	}
	
	#endregion
	
}
