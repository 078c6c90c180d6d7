/*
 * Element that shows only part of its texture, clipped to its draw rect by a GUI group. Draw keeps
 * the same opacity, rotation and child order as DFElement.Draw.
 */
using UnityEngine;

public class DFCropElement : DFElement
{
    bool cropRatio;
    Rect rtCrop;

    public DFCropElement(DFGUI.LayOut layout, Rect rect, Rect rtCrop, string imageName, delClicked function = null)
        : base(layout, rect, imageName, function)
    {
        this.rtCrop = rtCrop;
    }

    public DFCropElement(DFGUI.LayOut layout, Rect rect, Rect rtCrop, Texture texture, delClicked function = null)
        : base(layout, rect, texture, function)
    {
        this.rtCrop = rtCrop;
    }

    public void ChangeCropRect(Rect rect)
    {
        this.rtCrop = rect;
    }

    public override void Draw()
    {
        if (!this.show)
            return;

        if (this.opacity < 1.0f)
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, this.opacity);
        }

        Rect rtReal = DFGUI.ToReal(GetDrawRect());

        Vector2 pt = new Vector2(rtReal.x + rtReal.width / 2.0f, rtReal.y + rtReal.height / 2.0f);
        GUIUtility.RotateAroundPivot(this.angle, pt);

        DrawMe();

        if (this.opacity < 1.0f)
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        DrawChils();

        GUIUtility.RotateAroundPivot(-this.angle, pt);
    }

    protected override void DrawMe()
    {
        if (this.texture == null)
            return;

        // rtCrop.width and height are used here as the far edges of the crop. For example, a rect
        // 200 wide with a crop from 0.25 to 0.75 gives rx 400.
        float rx = this.rect.width / (this.rtCrop.width - this.rtCrop.x);
        float ry = this.rect.height / (this.rtCrop.height - this.rtCrop.y);

        GUI.BeginGroup(this.rtDraw);
        // cropRatio defaults to false. When set, the whole texture is scaled to rx by ry and
        // shifted by the crop start, so in the example above it is drawn 400 wide at -100 and only
        // its middle half shows.
        if (this.cropRatio == true)
        {
            GUI.DrawTexture(new Rect(-this.rtCrop.x * rx, -this.rtCrop.y * ry, rx, ry), this.texture);
        }
        else
        {
            // Without cropRatio, rtCrop is a plain rect relative to the group origin, and anything
            // outside rtDraw is clipped.
            GUI.DrawTexture(this.rtCrop, this.texture);
        }
        GUI.EndGroup();
    }
}
