using UnityEngine;
using NG; // NGGUI

/// <summary>
/// NG GUI 버튼: 클릭하면 function을 부른다
/// </summary>
public class NGButton : NGElement
{
  public delegate void delegateResult(NGElement element);

  public delegateResult function = null;

  /// <summary>
  /// The click area, laid out like rect; rect itself when not given.
  /// </summary>
  public Rect rtArea;

  protected Texture textureDisable;

  protected bool enable = true;

  public NGButton() : base(NGGUI.LAYOUT.LayoutLT, new Rect(0, 0, 0, 0))
  {
  }

  public NGButton(NGGUI.LAYOUT layout, Rect rect, string textureName, delegateResult function = null, bool debug = false)
    : base(layout, rect, textureName, debug)
  {
    this.function = function;
    this.rtArea = this.rect;
  }

  public NGButton(NGGUI.LAYOUT layout, Rect rect, Rect rtArea, string textureName, delegateResult function)
    : base(layout, rect, textureName)
  {
    this.function = function;
    this.rtArea = rtArea;
  }

  public override void DrawMe(bool showLog = false)
  {
    Texture tx = texture;
    if (!enable && textureDisable != null)
      tx = textureDisable;
    if (NGG.ButtonRatio(NGGUI.LAYOUT.LayoutLT, GetPosition(), GetPosition(rtArea), tx, showLog) && enable && function != null)
      function(this);
  }
}
