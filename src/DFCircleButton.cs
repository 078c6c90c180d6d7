/*
 * Dial control. A touch inside the radius grabs it, dragging turns it by the angle swept around
 * its centre, and releasing calls the up callback. The texture is drawn rotated by circleAngle.
 * Each change of angle is clamped to ±360 and reported through ChangedAngle. While not held and
 * with autoReturn on, the angle decays toward zero at aps degrees per second on every update.
 */
using UnityEngine;
using System;

public class DFCircleButton : DFButton
{
	public delegate void delChangedAngle(float anlge);
	private delClicked delUp, delDown, delMove;
	
	private delChangedAngle	ChangedAngle;
	
	private int radius;
	/// <summary>
	/// Current rotation in degrees, used both for drawing and for the ChangedAngle callback.
	/// </summary>
	private float circleAngle;
	/// <summary>
	/// Last touch position of the grabbing finger; each move measures the angle from here and then
	/// replaces it.
	/// </summary>
	private Vector3 oldPosistion;
	
	private float aps = 360.0f;
	private bool autoReturn = true;
	
	public DFCircleButton(DFGUI.LayOut layout, Rect rect, int radius, Texture texture, delClicked delDown,
					delClicked delUp, delClicked delMove, delClicked function = null) :
				base(layout, rect, texture, function, Phase.Click)
	{
		this.delUp		= delUp;
		this.delDown	= delDown;
		this.delMove	= delMove;
		
		this.radius = radius;
	}

	public DFCircleButton(DFGUI.LayOut layout, Rect rect, int radius, string imageName, delClicked delDown,
					delClicked delUp, delClicked delMove, delClicked function = null) :
					base(layout, rect, imageName, function, Phase.Click)
	{
		this.delUp		= delUp;
		this.delDown	= delDown;
		this.delMove	= delMove;
		this.radius = radius;	
	}

	public void ChangeAutoReturn(bool on)
	{
		autoReturn = on;
	}
	
	public void ChangeAngle(float circleAngle)
	{
		this.circleAngle = circleAngle;
	}
	
	public void ChangeAPS(float aps)
	{
		this.aps = aps;
	}
	
	public void SetChangedAngle(delChangedAngle function)
	{
		ChangedAngle = function;
	}
	  
	/// <summary>
	/// The pivot is the rect centre in scaled screen coordinates, and the rotation is undone after
	/// drawing so later GUI calls are not rotated.
	/// </summary>
	protected override void DrawMe()
	{
		if(!show) return;
		
		if(texture != null)
		{
			Rect rtReal = DFGUI.ToReal(GetDrawRect());
			Vector2 pt = new Vector2(rtReal.x + rtReal.width / 2 - 0.5f, rtReal.y + rtReal.height / 2 - 0.5f);
			GUIUtility.RotateAroundPivot(circleAngle, pt);
			GUI.DrawTexture(GetDrawRect(), texture);
			GUIUtility.RotateAroundPivot(-circleAngle, pt);	
		}
	}

	protected override bool UpdateMe()
	{
		// The centre is in the same virtual coordinates as DFInput touches, so it can be compared
		// directly with touch positions and the radius.
		Vector3 center = new Vector3(rtDraw.x + rtDraw.width / 2, rtDraw.y + rtDraw.height / 2, 0.0f);

		for (int i = 0; i < DFInput.GetCount(); i++)
		{
			DFTouch touch = DFInput.GetTouch(i);
			
			Vector3 click = new Vector3 (touch.position.x, touch.position.y, 0.0f);
			
			Vector3 dir = center - click;
			

			
			if (dir.magnitude <= radius)
			{
				if (touch.phase == DFTouch.TouchPhase.Began)
				{
					bMouseDown = true;
					// The finger id is remembered so that later moves and releases from other
					// fingers are ignored.
					id = touch.id;
					delDown(this);
					oldPosistion = click;
				}
				
				if(touch.id == id && touch.phase == DFTouch.TouchPhase.Ended)
				{
					if (phase == Phase.Click && bMouseDown)
					{
						delUp(this);
						Clicked();
					}
					bMouseDown = false;
					id = -1;
					return true;
				}
			}
			
			// A release by the grabbing finger outside the radius still ends the grab and calls
			// delUp, but it does not count as a click.
			if(touch.id == id && touch.phase == DFTouch.TouchPhase.Ended)
			{
				delUp(this);
				bMouseDown = false;
				id = -1;
				return true;
			}
			
			if (touch.id == id && touch.phase == DFTouch.TouchPhase.Moved)
			{
				Vector3 oldPos = (oldPosistion - center);
				Vector3 newPos = new Vector3(touch.position.x, touch.position.y) - center;
				
				oldPos.Normalize();
				newPos.Normalize();
				
				// The z of the cross product gives the turn direction, and acos of the dot product
				// gives its size in radians.
				Vector3 cross = Vector3.Cross(newPos, oldPos);
				
				float dot = Vector3.Dot(oldPos, newPos);
				
				float deltaAngle = Mathf.Acos(dot) * Mathf.Sign(-cross.z);
				
				// Acos yields NaN when rounding pushes the dot product just past ±1. Treating that
				// as no turn keeps circleAngle a valid number.
				if(float.IsNaN(deltaAngle))
				{
					deltaAngle = 0;
				}
				
				// Radians are converted to degrees here, with 3.14 used for pi.
				circleAngle += deltaAngle * 180 / 3.14f;
				circleAngle = Mathf.Min(Mathf.Max(circleAngle, -360), 360);
				oldPosistion = click;
				
				if(ChangedAngle != null) ChangedAngle(circleAngle);
				
				return true;
			}
		}
		
		if(autoReturn && bMouseDown == false && circleAngle != 0.0f)
		{
			// For example, an angle of 10 with aps 360 and a 0.05 s frame gives -8. The sign
			// flips, so the angle snaps to exactly 0 instead of overshooting.
			float newAngle = circleAngle - Mathf.Sign(circleAngle) * aps * Time.deltaTime;
			
			if(Mathf.Sign(circleAngle) != Mathf.Sign(newAngle))
				circleAngle = 0.0f;
			else
				circleAngle = newAngle;
			
			if(ChangedAngle != null) ChangedAngle(circleAngle);
		}
				
		return false;
	}
}
