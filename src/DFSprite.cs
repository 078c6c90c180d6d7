/*
 * Element that shows an animation from count textures loaded by filling the format string with
 * each index. The frame shown comes from real time since startup multiplied by fps.
 */
using UnityEngine;

public class DFSprite : DFElement
{
    public delegate void delegateResult(DFElement element);

    protected int countImage;
    protected Texture[] textures;
    protected float fps;
    protected int currIndex;
    protected float playTime;

    public DFSprite(DFGUI.LayOut layout, Rect rect, string format, int count, float fps = 20.0f, delClicked function = null)
        : base(layout, rect, string.Empty, function)
    {
        this.countImage = count;
        this.function = function;
        this.fps = fps;

        this.textures = new Texture[count];

        for (int i = 0; i < count; i++)
        {
            this.textures[i] = (Texture2D)Resources.Load(string.Format(format, i));
        }
    }

    public override void Show(bool show = true)
    {
        this.show = show;

        if (show == false)
            this.playTime = 0f;
    }

    /// <summary>
    /// The frame depends only on time since startup, so it does not restart when the sprite is
    /// shown. For example, at 20 fps and 2.37 s with 10 images, frame 47 % 10 = 7 is drawn. A frame
    /// that failed to load is skipped.
    /// </summary>
    protected override void DrawMe()
    {
        if (this.show == false)
            return;

        this.currIndex = (int)(Time.realtimeSinceStartup * this.fps) % countImage;

        if (this.textures[currIndex] != null)
        {
            GUI.DrawTexture(GetDrawRect(), this.textures[currIndex]);
        }
    }
}
