/*
 * Draws a rectangle as a nine-piece frame: one-pixel corners, one-pixel-thick edges and a
 * stretched centre, each piece with its own texture. The pieces come either from the caller or
 * from nine colors turned into 1x1 textures, and DrawMe places them around the element's draw
 * rect.
 */
using UnityEngine;

public class DFStretchImage : DFImage
{
	/// <summary>
	/// Nine pieces in row order: 0-2 top, 3-5 middle and 6-8 bottom. It stays null when a
	/// constructor gets fewer than nine inputs, and DrawMe then draws nothing.
	/// </summary>
	Texture[]	textures;

	public DFStretchImage(DFGUI.LayOut layout, Rect rect, Texture[] textures, delClicked function = null) : base (layout, rect, string.Empty, function)
	{
		if (textures.Length < 9) {
			Debug.LogError("Must need 9 textures.");
			return;
		}
		this.textures = textures;
	}

	public DFStretchImage(DFGUI.LayOut layout, Rect rect, Color[] colors, delClicked function = null) : base (layout, rect, string.Empty, function)
	{
		if (colors.Length < 9) {
			Debug.LogError("Must need 9 colors.");
			return;
		}
		textures = new Texture[9];
		for (int i = 0; i < 9; i++) {
			// Each color becomes a single-pixel texture, and Apply uploads that pixel so
			// GUI.DrawTexture can use it.
			textures[i] = new Texture2D(1, 1);
			Texture2D whiteTexture = (Texture2D)textures[i];
			whiteTexture.SetPixel(0, 0, colors[i]);
			whiteTexture.Apply();
		}
	}


	protected override void	DrawMe ()
	{
		if (!show) return;

		if (textures != null && 9 <= textures.Length) {
			Rect	rtDraw = GetDrawRect();
			// For a 10x6 rect the corners are 1x1, the top and bottom edges are 8x1 starting at
			// x+1, the side edges are 1x4 and the centre is 8x4.
			GUI.DrawTexture(new Rect(rtDraw.x, rtDraw.y, 1, 1), textures[0]);
			GUI.DrawTexture(new Rect(rtDraw.x +1, rtDraw.y, rtDraw.width-2, 1), textures[1]);
			GUI.DrawTexture(new Rect(rtDraw.x + rtDraw.width-1, rtDraw.y, 1, 1), textures[2]);
			
			GUI.DrawTexture(new Rect(rtDraw.x , rtDraw.y +1, 1, rtDraw.height-2), textures[3]);
			GUI.DrawTexture(new Rect(rtDraw.x +1, rtDraw.y +1, rtDraw.width-2, rtDraw.height-2), textures[4]);
			GUI.DrawTexture(new Rect(rtDraw.x + rtDraw.width-1, rtDraw.y +1, 1, rtDraw.height-2), textures[5]);
			
			GUI.DrawTexture(new Rect(rtDraw.x, rtDraw.y + rtDraw.height-1, 1, 1), textures[6]);
			GUI.DrawTexture(new Rect(rtDraw.x +1, rtDraw.y + rtDraw.height-1, rtDraw.width-2, 1), textures[7]);
			GUI.DrawTexture(new Rect(rtDraw.x + rtDraw.width-1, rtDraw.y +rtDraw.height-1, 1, 1), textures[8]);
			
			if (showDebug) {
				Debug.Log("DrawMe : GetDrawRect() = " + GetDrawRect());
				Debug.Log("DrawMe : rect = " + rect);
			}
		}
	}
}
