/*
 * An element that draws mm:ss, or mm:ss:cc when showCentisecond is set, from eleven textures
 * loaded through format: indices 0 to 9 are digits and 10 is the separator. Each glyph is drawn at
 * its native texture size and placed after the previous one by that width plus gap, starting at
 * GetPosition. The time is held in centiseconds and replaced by ChangeTime.
 */
using UnityEngine;

public class NGTime : NGElement
{
  private int centiSecond;
  
  private int gap;
  
  private Texture[] txNum;

  private bool showCentisecond = true;

  public NGTime(NG.NGGUI.LAYOUT layout, Rect rect, string format, int centiSecond, int gap=0, bool showCentisecond = true) : base(layout, rect)
  {
    this.centiSecond = centiSecond;
    this.gap = gap;
    this.showCentisecond = showCentisecond;
    txNum = new Texture[11];
    for (int i = 0 ; i < 11 ; i++)
      txNum[ i ] = (Texture2D)Resources.Load(string.Format(format,i), typeof(Texture2D));
  }

  public void ChangeTime(int centiSecond)
  {
    this.centiSecond = centiSecond;
  }

  public override void DrawMe(bool showLog = false)
  {
    // For example, 48000 centiseconds is 480 seconds, giving minute 8, second 0 and centi 0, drawn
    // as 08:00.
    int minute = centiSecond / 100 / 60;
    int second = centiSecond / 100 % 60;
    int centi = centiSecond % 100;

    Rect temp = GetPosition();
    NG.NGGUI.LAYOUT layout = NG.NGGUI.LAYOUT.LayoutLT;
    float offsetX = temp.x;
    // The rect gets the texture's own size so the glyph is drawn at its native size. offsetX stays
    // in unscaled units, matching the scaling DrawTextureRatio applies later.
    NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[minute / 10].width, txNum[minute / 10].height), txNum[minute / 10]);
    offsetX += txNum[minute / 10].width + gap;
    NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[minute % 10].width, txNum[minute % 10].height), txNum[minute % 10]);
    offsetX += txNum[minute % 10].width + gap;
    NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[10].width, txNum[10].height), txNum[10]);
    offsetX += txNum[10].width + gap;
    NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[second / 10].width, txNum[second / 10].height), txNum[second / 10]);
    offsetX += txNum[second / 10].width + gap;
    NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[second % 10].width, txNum[second % 10].height), txNum[second % 10]);
    if ( showCentisecond )
    {
      // The step past the last seconds digit is taken only when more glyphs follow.
      offsetX += txNum[second % 10].width + gap;
      NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[10].width, txNum[10].height), txNum[10]);
      offsetX += txNum[10].width + gap;
      NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[centi / 10].width, txNum[centi / 10].height), txNum[centi / 10]);
      offsetX += txNum[centi / 10].width + gap;
      NGG.DrawTextureRatio(layout, new Rect(offsetX, temp.y, txNum[centi % 10].width, txNum[centi % 10].height), txNum[centi % 10]);
    }
  }
}
