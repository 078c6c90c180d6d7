/*
 * Garage car button that adds a lock state and a selection state to NGButton. Locking disables the
 * base button and shows a lock icon, and each draw overlays a selection frame when selected or a
 * dark mask otherwise.
 */
using UnityEngine;
using NG;

public class RPCarButton : NGButton
{
	bool selected = false;
	bool locked = false;

	Texture selectedTextrue;
	Texture maskTextrue;
	Texture lockTextrue;

	Rect rtSelected;
	Rect rtMask;
	Rect rtLock;

	NGElement eLock;

	public RPCarButton(NGGUI.LAYOUT layout, Rect rect, string textureName, delegateResult function, bool debug = false)
		: base (layout, rect, textureName, function, debug)
	{
		textureDisable = (Texture2D)Resources.Load(textureName);
		selectedTextrue = (Texture2D)Resources.Load("original-garage/garage- select frame");
		maskTextrue = (Texture2D)Resources.Load("original-garage/garage- black opacity35");
		lockTextrue = (Texture2D)Resources.Load("original-garage/garage-lock");

		rtSelected = rect;
		// The frame and mask rectangles are offset copies of the button rect with fixed sizes,
		// converted through GetPosition on each draw.
		rtSelected.y -= 10;
		rtSelected.width = 320;
		rtSelected.height = 406;

		rtMask = rect;
		rtMask.y += 20;
		rtMask.width = 287;
		rtMask.height = 360;

		eLock = Add (new NGElement(NGGUI.LAYOUT.LayoutRB, new Rect(12, 178, 0, 0), "original-garage/garage-lock", false));
	}

	public void Lock(bool locked)
	{
		this.locked = locked;
		enable = !locked;
	}

	public void Select(bool sel)
	{
		// While locked, selection changes are ignored, so a button selected before Lock(true)
		// stays selected.
		if (locked) return;
		selected = sel;
	}

	public override void DrawMe(bool showLog = false)
	{
		base.DrawMe(showLog);

		if (locked)
			eLock.Show(true);
		else
			eLock.Show(false);

		if (selected)
			NGG.DrawTextureRatio(NGGUI.LAYOUT.LayoutLT, GetPosition(rtSelected), selectedTextrue);
		else
			NGG.DrawTextureRatio(NGGUI.LAYOUT.LayoutLT, GetPosition(rtMask), maskTextrue);
	}
}
