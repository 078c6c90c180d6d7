/*
 * Counts Player-tagged colliders inside this trigger while enabled; ParkingTrigger polls IsEnter,
 * which is true only when exactly four are inside.
 */
using UnityEngine;

public class ParkingZoneTrigger : MonoBehaviour 
{
	public GameObject targetMessage;
	
	public int animationIndex;
	public bool bSendMessage;
	public int enteredColliderCount;
	
	public bool enable = true;
	
	public void Enable( bool v )
	{
		enable = v;
		enteredColliderCount = 0;
	}
	
	public void Restart()
	{
		enteredColliderCount = 0;
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if( enable == false )
			return;
		
		if( other.gameObject.CompareTag("Player") )
		{
			enteredColliderCount++;
		}
		
		if( bSendMessage == true && IsEnter() == true && targetMessage )
		{
			targetMessage.SendMessage ("MsgEntered", animationIndex);
		}
	}
	
	void OnTriggerExit(Collider other) 
	{	
		if( enable == false )
			return;
		
		if( other.gameObject.CompareTag("Player") )
		{			
			enteredColliderCount--;
		}
	}
	
	public bool IsEnter()
	{
		// Any other count is false, five included; Enable and Restart set the count to zero,
		// clearing exits ignored while disabled.
		if( 4 == enteredColliderCount )
		{
			return true;
		}
		
		return false;
	}
}
