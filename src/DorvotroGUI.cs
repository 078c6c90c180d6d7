/*
 * Draws a clickable logo at a fixed pixel rect that opens a web page when pressed.
 */
using UnityEngine;

public class DorvotroGUI : MonoBehaviour {
	public Texture dorvotroLogo;
	public GUIStyle gs;

	void OnGUI () {     
        GUI.depth = 1;
		if(GUI.Button(new Rect(1083f, 0f, 197f, 28f), dorvotroLogo, gs))
		{
			Application.OpenURL("http://www.studio.example");
		}
	}
}
