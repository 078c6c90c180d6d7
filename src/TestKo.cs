/*
 * Draws one GUI label with the Config value for "Language" (default "Hello"), scaled by DFGUI's
 * matrix from a 1424 by 800 layout.
 */
using UnityEngine;

public class TestKo : MonoBehaviour 
{
	public GUIStyle style;
	public string str;
	public string[] strs;
	public enum Language
	{
		English,
		Korean,
		Chanase,
	}
	
	public Language lang;
	
	// Use this for initialization
	void Start () 
	{
		DFGUI.Init (new Vector2(1424,800), DFGUI.FixedType.Horizontal);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
		GUI.matrix = DFGUI.mat;
		
		Config main = this.GetComponent<Config>();
		string text = main.GetValue("Language", "Hello");
		
		GUI.Label( new Rect(0,0,1200,800), text, style );
	}
	
	string GetString()
	{
		// Indexes strs by the enum's ordinal, so strs needs at least three entries.
		return strs[ (int)lang ];
	}
}
