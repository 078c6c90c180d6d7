/*
 * A textured element that can blink. On each DrawMe call it works out from the accumulated
 * playTime whether it is in the visible part of an off-then-on cycle, draws if so, then adds
 * Time.deltaTime. Hide stops drawing for good, since nothing shown here clears the flag.
 */
using UnityEngine;

public class NGImage : NGElement
{
  private bool hide = false;
  
  /// <summary>
  /// The play time
  /// </summary>
  private float playTime;
  
  /// <summary>
  /// The blink on sec
  /// </summary>
  private float blinkOnTime;
  
  /// <summary>
  /// The blink off time
  /// </summary>
  private float blinkOffTime;
  
  public NGImage(NG.NGGUI.LAYOUT layout, Rect rect, string textureName=null, float blinkOnTime=0, float blinkOffTime=0) : base(layout, rect, textureName)
  {
    this.blinkOnTime = blinkOnTime;
    this.blinkOffTime = blinkOffTime;
  }

  public void Hide()
  {
   hide = true;
  }
	
  public override void DrawMe(bool showLog = false)
  {
    if ( hide )
      return;
    if (texture == null)
      return;
    
    // Fractional position inside one off+on period. For off 0.5 and on 1, the period is 1.5; at
    // playTime 2.5, t = 1.667 - 1 = 0.667.
    float t = playTime / (blinkOnTime + blinkOffTime) - (int)(playTime / (blinkOnTime + blinkOffTime));
    // The image shows once t passes the off share (0.5 / 1.5 = 0.333), so 0.667 is visible and
    // 0.333 is not. The off phase comes first in each cycle.
    bool showMode = (blinkOffTime / ( blinkOnTime + blinkOffTime ) < t) ? (true) : (false);
        
    // With both times zero the period is zero and t has no meaning, so the image is always shown.
    if ( blinkOnTime == 0 && blinkOffTime == 0 )
      showMode = true;
    if ( showMode )
      NGG.DrawTextureRatio(NG.NGGUI.LAYOUT.LayoutLT, GetPosition(), texture);
    
    // Time only accumulates on calls that get past the hide and texture checks.
    playTime += Time.deltaTime;
  }
}
