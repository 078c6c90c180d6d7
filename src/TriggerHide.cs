/*
 * Hides every renderer under the listed objects while a Player-tagged collider enters, and shows
 * them again on exit. Null entries are skipped. Renderers are looked up on each event, so children
 * added later are included.
 */
using UnityEngine;

public class TriggerHide : MonoBehaviour 
{
	public bool bShow;
	public GameObject[] objects;
	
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
		if( other.tag !="Player")
		{
			return;
		}
		
		foreach( GameObject component in objects )
		{
			if( component != null )
			{
				Renderer[] list = component.GetComponentsInChildren<Renderer>();
				
				foreach( Renderer one in list )
				{
					one.enabled = false;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other) 
	{	
		if( other.tag !="Player")
		{
			return;
		}
		
		foreach( GameObject component in objects )
		{
			if( component != null )
			{
				Renderer[] list = component.GetComponentsInChildren<Renderer>();
				
				foreach( Renderer one in list )
				{
					one.enabled = true;
				}
			}
		}		
	}
}
