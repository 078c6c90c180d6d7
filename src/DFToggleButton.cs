/*
 * A button that flips its enabled flag on each completed touch and shows a second texture while
 * disabled.
 */
using UnityEngine;

public class DFToggleButton : DFButton {
	Texture	disableTexture;
	public bool enabled  =true;

	public DFToggleButton(DFGUI.LayOut layout, Rect rect, string imageName, delClicked function = null, Phase phase = Phase.Click) 
		: base (layout, rect, imageName, function, phase) 
	{
		this.phase = phase;
	}

	public DFToggleButton(DFGUI.LayOut layout, Rect rect, Texture texture, Texture disableTexture, delClicked function = null, Phase phase = Phase.Click) 
		: base (layout, rect, texture, function, phase) 
	{
		this.phase = phase;
		this.disableTexture = disableTexture;
	}

	public DFToggleButton(DFGUI.LayOut layout, Rect rect, string imageName, string disableImageName, delClicked function = null, Phase phase = Phase.Click) 
		: base (layout, rect, imageName, function, phase) 
	{
		this.phase = phase;
		disableTexture = (Texture2D)Resources.Load(disableImageName);
	}
	
	protected override void DrawMe ()
	{
		if (!show) return;

		// Unity's Object-to-bool check treats a missing disable texture as false, so the normal
		// texture is drawn instead, as with the first constructor.
		if (!enabled && disableTexture)
			GUI.DrawTexture(GetDrawRect(), disableTexture);
		else 
			GUI.DrawTexture(GetDrawRect(), texture);
	}

	/// <summary>
	/// A touch that begins inside rtDraw arms the press, and an end inside fires Clicked only for
	/// Phase.Click with an armed press. It returns true on the first touch that ends inside,
	/// clicked or not, and false otherwise.
	/// </summary>
	protected override bool UpdateMe()
	{
		for (int i  = 0; i < DFInput.GetCount(); i++) {
			DFTouch	touch = DFInput.GetTouch(i);
			if (rtDraw.Contains(touch.position)) {
				if (touch.phase == DFTouch.TouchPhase.Began) {
					bMouseDown = true;
				}
				if (touch.phase == DFTouch.TouchPhase.Ended) {
					if (phase == Phase.Click && bMouseDown) {
						Clicked();
					}
					bMouseDown = false;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The flag flips before base.Clicked, so the callback sees the new state.
	/// </summary>
	protected override	void	Clicked ()
	{
		enabled = !enabled;
		base.Clicked();
	}
}
