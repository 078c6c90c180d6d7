/*
 * Draws a text label in the element's draw rect with its own font size and color; ChangeText swaps
 * the text between draws.
 */
using UnityEngine;

public class DFText : DFElement 
{
	string		text;
	int			fontSize = 10;
	Color		color = Color.white;
	/// <summary>
	/// This is an optional style from the caller, created on first draw when none was given. A
	/// passed style is the caller's own object, so the size and color written in DrawMe change it
	/// for them too.
	/// </summary>
	GUIStyle	gs;

	public DFText(DFGUI.LayOut layout, Rect rect, string text, delClicked function = null) : base (layout, rect, string.Empty, function)
	{
		this.text = text;
	}
	public DFText(DFGUI.LayOut layout, Rect rect, string text, int fontSize, Color color, delClicked function = null) : base (layout, rect, string.Empty, function)
	{
		this.text = text;
		this.fontSize = fontSize;
		this.color = color;
	}
	public DFText(DFGUI.LayOut layout, Rect rect, string text, int fontSize, Color color, GUIStyle	gs, delClicked function = null) : base (layout, rect, string.Empty, function)
	{
		this.text = text;
		this.fontSize = fontSize;
		this.color = color;
		this.gs = gs;
	}

	public void	ChangeText(string text)
	{
		this.text = text;
	}

	protected override void	DrawMe ()
	{
		if (!show) return;

		if (text != null) {
			if (gs == null)
				gs = new GUIStyle();
			// Font size and color are rewritten on every draw and override whatever the style
			// held; without arguments they are 10 and white.
			gs.fontSize = fontSize;
			gs.normal.textColor = color;
			GUI.Label(GetDrawRect(), text, gs);

			if (showDebug) {
				Debug.Log("DFText::DrawMe : GetDrawRect() = " + GetDrawRect());
				Debug.Log("DFText::DrawMe : rect = " + rect);
			}
		}
	}
}
