/*
 * A text element drawn through NGG.LabelRatio at its element position. It uses its own copy of the
 * given style, with the font size scaled once by NGG.GetRatio at construction, so SetRatio must
 * run before any label is built.
 */
using UnityEngine;

public class NGLabel : NGElement
{
  public Rect rtArea;
  
  protected Texture textureDisable;

  private string text;
  
  private GUIStyle gs;

  public NGLabel(NG.NGGUI.LAYOUT layout, Rect rect, string text, GUIStyle gs, bool debug = false) : base(layout, rect, string.Empty, debug)
  {
    this.rtArea = this.rect;
    this.text = text;
    // Copying the style keeps the caller's shared GUIStyle from being rescaled.
    this.gs = new GUIStyle(gs);
    // For example, font size 20 at ratio 1.35 becomes 27, truncated.
    this.gs.fontSize = (int)(this.gs.fontSize * NGG.GetRatio());
  }
  
  public override void DrawMe(bool showLog = false)
  {
    if (!show)
    {
      return;
    }
    if (showDebug)
    {
      Debug.Log("rect = " + rect.ToString());
      Debug.Log("rtArea = " + rtArea.ToString());
      Debug.Log("GetPosition() = " + GetPosition());
    }
    NGG.LabelRatio(NG.NGGUI.LAYOUT.LayoutLT, GetPosition(), text, gs);
  }

  public void ChangeText(string t)
  {
    this.text = t;
  }
}
