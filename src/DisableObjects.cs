/*
 * Hides every renderer on theObject and its children while something is inside this object's
 * trigger, and shows them again on exit.
 */
using UnityEngine;


public class DisableObjects : MonoBehaviour 
{
	public GameObject theObject;
	Renderer[] renders;

	void Start()
	{
		// Collected once in Start, so renderers added later are not affected.
		Component[] tempRenders  = theObject.transform.GetComponentsInChildren(typeof (Renderer));
		renders = new Renderer[tempRenders.Length];
		for (int i = 0; i < tempRenders.Length; ++i)
		{
			renders[i] = tempRenders[i] as Renderer;
		}
		if (renders == null) {
			renders = new Renderer[0];
		}
	}
	void OnTriggerEnter()
	{
		foreach (Renderer child in renders) {
			child.enabled = false;
		}
	}

	void OnTriggerExit()
	{
		foreach (Renderer child in renders) {
			child.enabled = true;
		}
	}



}
