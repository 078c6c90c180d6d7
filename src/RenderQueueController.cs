/*
 * Sets draw order: with a target, this renderer's queue becomes the target's first child renderer
 * queue plus order; without one, order is used as the queue directly.
 */
using UnityEngine;

public class RenderQueueController : MonoBehaviour 
{
	public GameObject target;
	public int oldRenderQueue;
	public int order;

	public void ChangeTarget( GameObject obj )
	{
		target = obj;
		
		// A target queue of 3000 with order 1 gives 3001, drawn just after the target.
		renderer.material.renderQueue = target.GetComponentInChildren<Renderer>().material.renderQueue+order;
	}
	// Use this for initialization
	void Start () 
	{
		if( target == null )
		{
			if( renderer )
			{				
				oldRenderQueue = renderer.material.renderQueue;
				renderer.material.renderQueue = order;
			}
			else
			{
				foreach( Renderer one in GetComponentsInChildren<Renderer>() )
				{
					one.material.renderQueue = order;
				}
			}
		}
		else			
		{
			ChangeTarget(target);
		}
	}
}
