/*
 * Base node of a tree of GUI elements. Each node holds a rect relative to its parent, given as an
 * offset for its layout anchor, plus a cached absolute rtDraw that GetDrawRect derives through
 * DFGUI.InParent. Draw renders the node and then its children inside the node's rotation. Update
 * offers input to the children in reverse order before the node itself, and stops at the first one
 * that returns true. Clicked forwards to the delegate passed at construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class DFElement  
{
    protected DFGUI.LayOut layout;
    public Rect rect;

    public string name;

    protected Rect rtDraw;
    protected Rect rtArea;

    protected bool show = true;
    protected int id = -1;
    protected float opacity = 1.0f;

    protected Texture texture;

    public List<DFElement> childs = null;
    protected DFElement parent = null;

    protected bool showDebug = false;

    public delegate void delClicked(DFElement e);
    protected DFElement.delClicked function = null;
    protected float angle = 0.0f;

    public bool resetDrawRect = false;

    public DFElement(DFGUI.LayOut layout, Rect rect, Color color, delClicked function = null)
    {
        // A 1x1 texture of the colour is stretched by DrawTexture to fill the whole rect.
        this.texture = new Texture2D(1, 1);
        ((Texture2D)this.texture).SetPixel(0, 0, color);
        ((Texture2D)this.texture).Apply();

        Init(layout, rect, rect, this.texture, function);
    }

    public DFElement(DFGUI.LayOut layout, Rect rect, Texture texture, delClicked function = null)
    {
        Init(layout, rect, rect, texture, function);
    }

    public DFElement(DFGUI.LayOut layout, Rect rect, string imageName, delClicked function = null)
    {
        Init(layout, rect, rect, imageName, function);
    }

    public DFElement(DFGUI.LayOut layout, Rect rect, Rect rtArea, string imageName, delClicked function = null)
    {
        Init(layout, rect, rtArea, imageName, function);
    }

    public void Init(DFGUI.LayOut layout, Rect rect, Rect rtArea, Texture texture, delClicked function = null)
    {
        this.layout = layout;
        this.rect = rect;
        this.rtArea = rtArea;
        this.texture = texture;

        if (texture == null)
        {
            Debug.Log("DFElement() : texture is null");
        }

        this.function = function;
    }

    public void Init(DFGUI.LayOut layout, Rect rect, Rect rtArea, string imageName, delClicked function = null)
    {
        this.layout = layout;
        this.rect = rect;
        this.rtArea = rtArea;
        this.texture = (Texture2D)Resources.Load(imageName);

        // Resources.Load gives null for a missing asset. The message appears only when a non-empty
        // name was given, so an empty name, as DFSprite passes, stays silent.
        if (this.texture == null && imageName != null && 0 < imageName.Length)
        {
            Debug.Log("DFElement() : Not found imageName (" + imageName + ")");
        }

        this.function = function;
    }

    public virtual void Show(bool show = true)
    {
        this.show = show;
    }

    public DFElement Add(DFElement e)
    {
        if (childs == null)
            childs = new List<DFElement>();

        childs.Add(e);
        e.parent = this;

        return e;
    }

    public void SetRect(Rect rect)
    {
        this.rect = rect;

        // With a parent, rtDraw is refreshed at once. The flag also forces GetDrawRect, and
        // through DrawChils the children, to recompute.
        if (parent != null)
            this.rtDraw = DFGUI.InParent(this.layout, rect, parent.GetDrawRect());

        this.resetDrawRect = true;
    }

    public void SetAngle(float angle)
    {
        this.angle = angle;
    }

    public void ChangeImage(Texture texture)
    {
        this.texture = texture;
    }

    public void ChangeImage(string imagename)
    {
        this.texture = (Texture2D)Resources.Load(imagename);
    }

    public void SetOpacity(float opa, bool child=false)
    {
        this.opacity = opa;
        if (child && childs != null)
        {
            foreach (DFElement e in childs)
            {
                e.SetOpacity(opa, child);
            }
        }
    }

    /// <summary>
    /// Clears the whole subtree depth-first and empties the child list. It does not detach this
    /// node from its own parent.
    /// </summary>
    public void Remove()
    {
        if (childs == null)
            return;

        foreach (DFElement e in childs)
        {
            e.Remove();
        }

        childs.RemoveRange(0, childs.Count);
    }

    public void Remove(DFElement e)
    {
        if (childs == null)
            return;

        // The loop runs over a copy because matching children are removed from the list during it;
        // without an Equals override this is reference equality.
        foreach (DFElement ele in childs.ToArray())
        {
            if (ele.Equals(e))
            {
                ele.Remove();
                childs.Remove(e);
            }
        }
    }

    public virtual void Draw()
    {
        if (!this.show)
            return;

        // The tint is reset before the children are drawn, so only this element's own image uses
        // its opacity.
        if (this.opacity < 1.0f)
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, this.opacity);
        }

        Rect rtReal = DFGUI.ToReal(GetDrawRect());

        Vector2 pt = new Vector2(rtReal.x + rtReal.width / 2.0f, rtReal.y + rtReal.height / 2.0f);
        // The rotation stays active while the children draw, so they turn with their parent around
        // its centre, and it is undone at the end.
        GUIUtility.RotateAroundPivot(this.angle, pt);

        DrawMe();

        if (this.opacity < 1.0f)
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        DrawChils();

        GUIUtility.RotateAroundPivot(-this.angle, pt);
    }

    public virtual Rect GetDrawRect()
    {
        // A rect that is still all zero is treated as not yet computed, so the first call fills
        // the cache from the parent's draw rect, or from rect for a root.
        if (this.resetDrawRect || this.rtDraw.Equals(new Rect(0f, 0f, 0f, 0f)))
        {
            if (this.parent != null)
                this.rtDraw = DFGUI.InParent(this.layout, this.rect, parent.GetDrawRect());
            else
                this.rtDraw = this.rect;
        }

        return this.rtDraw;
    }

    public void ShowDebug(bool show = true)
    {
        this.showDebug = show;
    }

    protected virtual void DrawChils()
    {
        if (childs != null && 0 < childs.Count)
        {
            for (int i = 0; i < childs.Count; i++)
            {
                DFElement e = childs[i];
                e.Draw();
                // The child gets the parent's flag after drawing, so a reset on a parent reaches
                // its children from the next frame onward.
                e.resetDrawRect = resetDrawRect;
            }
        }
    }

    protected virtual void DrawMe()
    {
        if (this.show == false)
            return;

        if (this.texture != null)
        {
            GUI.DrawTexture(GetDrawRect(), this.texture);

            if (this.showDebug)
            {
                Debug.Log("DrawMe : GetDrawRect() = " + GetDrawRect().ToString());
                Debug.Log("DrawMe : rect = " + this.rect.ToString());
                Debug.Log("DrawMe : rect = " + this.name);
            }
        }
    }

    public virtual bool Update()
    {
        if (this.show == false)
            return false;

        if (childs != null && 0 < childs.Count)
        {
            // Children are checked last to first. Later children are drawn on top, so the topmost
            // one gets the input first.
            for (int i = childs.Count - 1; 0 <= i; i--)
            {
                DFElement e = childs[i];
                if (e.Update())
                    return true;
            }
        }

        return UpdateMe();
    }

    /// <summary>
    /// The base element consumes no input: every path returns false.
    /// </summary>
    protected virtual bool UpdateMe()
    {
        for (int i = 0; i < DFInput.GetCount(); i++)
        {
            DFTouch touch = DFInput.GetTouch(i);

            if (touch == null)
                continue;

            if (rtDraw.Contains(touch.position))
            {
                return false;
            }
        }

        return false;
    }


    protected virtual void Clicked()
    {
        if (this.function != null)
        {
            this.function(this);
        }
    }
}
