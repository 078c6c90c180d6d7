/*
 * Keeps this object's renderer hidden except between any collider's trigger enter and the next
 * exit.
 */
using UnityEngine;

public class ToggleObjectTrigger : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
		renderer.enabled = false;
	}
	
	void OnTriggerEnter()
	{
		renderer.enabled = true;
	}
	
	void OnTriggerExit()
	{
		renderer.enabled = false;
	}
}
