/*
 * Loads a full-screen credit image; through Show it draws the image and reports a press anywhere
 * on screen.
 */
using UnityEngine;
using System.Collections;

public class GUICredit : MonoBehaviour 
{
	Texture	txCredit;

	IEnumerator Start()
	{
		txCredit = (Texture2D)Resources.Load("Main/original-credit", typeof(Texture2D));
		string url = "file://" + GetDataPath() + "Credit.unity3d";
		WWW www = new WWW(url);
		yield return www;

		print ("url = " + url);
	}

	public string	GetDataPath()
	{
		return Application.persistentDataPath;
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	public bool	Show()
	{
		// Returns true when the full-screen button over the image reports a press, and false
		// otherwise.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txCredit, ScaleMode.StretchToFill);
		
		if (NGG.Button(NG.NGGUI.LAYOUT.LayoutLT, new Rect(0, 0, Screen.width, Screen.height), null))
		{
			return true;
		}
		return false;
	}
}
