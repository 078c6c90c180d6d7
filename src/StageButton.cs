/*
 * An NGButton that also remembers the stage index it was built with; GetIndex returns it.
 */
using UnityEngine;

public class StageButton : NGButton 
{
	private int index;
	
	public StageButton( NG.NGGUI.LAYOUT layout, Rect rect, string textureName, delegateResult function, int index ) 
		: base(layout, rect, textureName, function, false) 
	{
		this.index = index;
	}
	
	public int GetIndex()
	{
		return index;
	}
}
