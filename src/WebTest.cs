/*
 * Downloads url through WWW in a coroutine, then puts the received texture on this object's
 * material.
 */
using UnityEngine;
using System.Collections;

public class WebTest : MonoBehaviour 
{
	public string url;
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine( Test() );
	}
	
	IEnumerator Test()
	{
    	WWW www = new WWW(url);
    	
    	yield return www;
    	
    	
    	if (www.error == null)
    		renderer.material.mainTexture = www.texture;
	}
}
