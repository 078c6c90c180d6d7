/*
 * Sends GET requests by appending a protocol string to a base API address, then hands the response
 * text to a callback, or null on a network error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DorvotroNetwork : MonoBehaviour
{
	public delegate void delegateResult(string text);

	public bool isTest;
	public string functionURL = "http://game-api.example/api/";

	public void Send(string protocol, delegateResult function)
	{
		protocol = functionURL + protocol;
		// In test mode an st=D parameter is appended with an ampersand.
		if(isTest)
		protocol += "&st=D";
		StartCoroutine(Send2Server(protocol, function));
		print("Send : " + protocol);
	}
	
	public IEnumerator Send2Server(string url, delegateResult function)
	{
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null)
		{
			// The callback may be null, and the response is still logged.
			if(function != null)
				function(www.text);
			Debug.Log ("Send : result = " + www.text);
		}
		else
		{
			if(function != null)
				function(null);
			Debug.Log ("Error : " + www.error);
			Debug.Log ("www.text : " + www.text);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
