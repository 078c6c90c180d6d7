/*
 * Adds press tracking to DFElement, so a touch that begins and ends inside the draw rect triggers
 * its callback.
 */
using UnityEngine;

public class DFImage: DFElement
{
    protected bool bMouseDown;

    public DFImage(DFGUI.LayOut layout, Rect rect, Color color, delClicked function = null)
        : base(layout, rect, color, function)
    {
    }

    public DFImage(DFGUI.LayOut layout, Rect rect, Texture texture, delClicked function = null)
        : base(layout, rect, texture, function)
    {
    }

    public DFImage(DFGUI.LayOut layout, Rect rect, string imageName, delClicked function = null)
        : base(layout, rect, imageName, function)
    {
    }

    /// <summary>
    /// Any touch inside the rect, in any phase, returns true and so blocks elements beneath. rtDraw
    /// is the rect cached by the last GetDrawRect, so hit tests use drawn positions. A click needs
    /// a Began inside the rect followed by an Ended inside it.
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
                }

                if (bMouseDown && touch.phase == DFTouch.TouchPhase.Ended)
                {
                    bMouseDown = false;
                    if (this.function != null)
                    {
                        Clicked();
                    }
                }
                return true;
            }
        }
        return false;
    }
}
