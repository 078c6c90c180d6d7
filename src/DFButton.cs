/*
 * Image button that fires its callback on touch-down, on touch-up, or on a full press-and-release
 * inside its draw rect, depending on the phase it was given.
 */
using UnityEngine;

public class DFButton : DFImage
{
	public enum Phase
	{
		Down,
		Up,
		Click
	};
	
	protected Phase phase;
					
	public DFButton(DFGUI.LayOut layout, Rect rect, Texture texture, delClicked function = null, Phase phase = Phase.Click) :
				base(layout, rect, texture, function)
	{
		this.phase = phase;
	}
	
	public DFButton(DFGUI.LayOut layout, Rect rect, string imageName, delClicked function = null, Phase phase = Phase.Click) :
					base(layout, rect, imageName, function)
	{
		this.phase = phase;		
	}

	/// <summary>
	/// bMouseDown is shared across all touches. A release inside the rect consumes the input and
	/// returns true, while other phases return false so elements beneath still see them.
	/// </summary>
	protected override bool UpdateMe()
	{
		for (int i = 0; i < DFInput.GetCount(); i++)
		{
			DFTouch touch = DFInput.GetTouch(i);
			
			if (rtDraw.Contains(touch.position))
			{
				if (touch.phase == DFTouch.TouchPhase.Began)
				{
					bMouseDown = true;
					if (phase == Phase.Down)
						Clicked();
				}
				
				if (touch.phase == DFTouch.TouchPhase.Ended)
				{
					if (phase == Phase.Up)
						Clicked();
					else if (phase == Phase.Click && bMouseDown)
						Clicked();
					bMouseDown = false;
					return true;
				}
			}
		}
		return false;
	}
}
