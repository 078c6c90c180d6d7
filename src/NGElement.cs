using UnityEngine;
using System.Collections.Generic; // List
using NG; // NGGUI, NGRect, NGSize

/// <summary>
/// NG GUI 요소: 텍스처 하나와 자식 요소들, 부모 안에서의 배치
/// </summary>
public class NGElement
{
  public NGGUI.LAYOUT layout;

  public Rect rect;

  public Texture texture;

  public bool show = true;

  public bool showDebug = false;

  public List<NGElement> childs = new List<NGElement>();

  /// <summary>
  /// Free text for the caller (GUIMenu keeps a car number in it).
  /// </summary>
  public string tag;

  protected NGElement parent;

  /// <summary>
  /// A null or empty textureName means no texture; a width or height of 0 takes the texture's.
  /// </summary>
  public NGElement(NGGUI.LAYOUT layout, Rect rect, string textureName = null, bool debug = false)
  {
    this.layout = layout;
    this.rect = rect;
    this.showDebug = debug;
    if (!string.IsNullOrEmpty(textureName))
      this.texture = (Texture2D)Resources.Load(textureName, typeof(Texture2D));
    if (texture != null)
    {
      if (this.rect.width == 0)
        this.rect.width = texture.width;
      if (this.rect.height == 0)
        this.rect.height = texture.height;
    }
  }

  public NGElement Add(NGElement child)
  {
    child.parent = this;
    childs.Add(child);
    return child;
  }

  /// <summary>
  /// Lays r out with this element's layout inside the parent's position, or inside the screen
  /// for a root, in design units (screen size / NGG.GetRatio()) from the top left.
  /// </summary>
  public Rect GetPosition(Rect r)
  {
    Rect area;
    if (parent != null)
      area = parent.GetPosition();
    else
      area = new Rect(0, 0, Screen.width / NGG.GetRatio(), Screen.height / NGG.GetRatio());
    NGRect rt = NGGUI.Layout(layout, new NGRect(r.x, r.y, r.width, r.height), new NGSize(area.width, area.height));
    return new Rect(area.x + rt.x, area.y + rt.y, rt.width, rt.height);
  }

  public Rect GetPosition()
  {
    return GetPosition(rect);
  }

  public void Draw(bool showLog = false)
  {
    if (!show)
      return;
    DrawMe(showLog);
    DrawChils();
  }

  public virtual void DrawMe(bool showLog = false)
  {
    if (texture == null)
      return;
    NGG.DrawTextureRatio(NGGUI.LAYOUT.LayoutLT, GetPosition(), texture);
  }

  /// <summary>
  /// Draws the children in order.
  /// </summary>
  public virtual void DrawChils()
  {
    foreach (NGElement element in childs)
      element.Draw(false);
  }

  public virtual void Show(bool show)
  {
    this.show = show;
  }

  public void ChangeTexture(Texture texture)
  {
    this.texture = texture;
  }
}
