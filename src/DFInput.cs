/*
 * Wraps Unity touch input and converts each touch into a DFTouch, with its position in DFGUI
 * virtual coordinates and a reduced set of phases.
 */
using UnityEngine;

public class DFInput
{
	public static int GetCount()
	{
		return Input.touchCount;
	}
	
	public static DFTouch GetTouch(int index)
	{
		// An index past the current count falls back to the first touch.
		if (Input.touchCount <= index)
			index = 0;
		
		DFTouch.TouchPhase phase;
		Touch touch = Input.GetTouch (index);
		
		// Canceled is folded into Ended, so an interrupted touch still releases buttons.
		if (touch.phase == UnityEngine.TouchPhase.Ended || touch.phase == UnityEngine.TouchPhase.Canceled)
		{
			phase = DFTouch.TouchPhase.Ended;
		}
		else if (touch.phase == UnityEngine.TouchPhase.Began)
		{
			phase = DFTouch.TouchPhase.Began;
		}
		else if (touch.phase == UnityEngine.TouchPhase.Moved)
		{
			phase = DFTouch.TouchPhase.Moved;
		}
		else
		{
				phase = DFTouch.TouchPhase.Stationary;
        }
        // Unity measures y from the bottom, so it is flipped to GUI top-down and then unscaled.
        // For example, with height 1600 and scale 2, a touch at (200,1500) becomes (100,50).
        Vector2 abspos = new Vector2((touch.position.x - DFGUI.posGUI.x) / DFGUI.scale.x, (Screen.height - touch.position.y - DFGUI.posGUI.y) / DFGUI.scale.y);
        return new DFTouch(abspos, phase, touch.fingerId);
	}
}

public class DFTouch
{
	public enum TouchPhase
	{
		Began,
		Ended,
		Moved,
		Stationary,
	};
	
	public Vector2 position;
	public int id;
	public TouchPhase phase = TouchPhase.Stationary;
	
	public DFTouch(Vector2 position, TouchPhase phase, int id = 0)
	{
		this.position = position;
		this.phase = phase;
		this.id = id;
	}
}
