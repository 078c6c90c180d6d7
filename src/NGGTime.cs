/*
 * Draws a mm:ss or mm:ss:cc clock from ten digit textures and one colon texture, placing each
 * glyph at a fixed stride. The constructor sets NGG's shared ratio to Screen.height / 800. It also
 * loads the textures timeTxName + "0" to "9" as digits and timeTxName + "10" as the colon. Draw
 * splits a centisecond count into fields and sends each glyph through NGG.DrawTextureRatio, so all
 * offsets are in 800-tall design units.
 */
using UnityEngine;

using NG;

public class NGGTime
{ 
  public Texture txTimeColon;

  private NGSize sizeNum;
  private NGSize sizeCol;
  private Rect rtDrawCol;

  public Texture[] txTimeNums = new Texture[10];

  private bool showCentisecond = true;

  public NGGTime(string timeTxName, NGSize sizeNum, NGSize sizeCol, Rect rtDrawCol, bool showCentisecond = true)
  {
    // This changes the global factor for every NGG ratio caller, not only this clock.
    NGG.SetRatio( Screen.height / 800f );
    txTimeColon = (Texture2D)Resources.Load(timeTxName + "10", typeof(Texture2D));
    for (int i = 0 ; i < 10 ; i++)
    {
      txTimeNums[i] = (Texture2D)Resources.Load(timeTxName + i, typeof(Texture2D));
    }
    
    this.sizeNum = sizeNum;
    this.sizeCol = sizeCol;
    this.rtDrawCol = rtDrawCol;
    this.showCentisecond = showCentisecond;
  }

  public void Draw(NG.NGGUI.LAYOUT layout, Rect rect, int centisecond)
  {
    // For example, 12345 gives 123 whole seconds, so minute 2, second 3 and centi 45. A minute
    // value of 100 or more makes minute / 10 reach 10, and GetTimeTexture returns null for it, so
    // that digit is skipped.
    int minute = centisecond / 100 / 60;
    int second = centisecond / 100 % 60;
    int centi = centisecond % 100;

    // Each digit slot advances by sizeNum.width and each colon slot by sizeCol.width, both
    // truncated to whole units. Digits use rect's size, and a zero size falls back to the texture
    // size.
    int numWidth = (int)sizeNum.width;
    int colWidth = (int)sizeCol.width;

    NGG.DrawTextureRatio(layout, new Rect(rect.x, rect.y, rect.width, rect.height),  GetTimeTexture( minute / 10 ));
    NGG.DrawTextureRatio(layout, new Rect(rect.x + numWidth, rect.y, rect.width, rect.height),  GetTimeTexture( minute % 10 ));
    // The colon keeps its slot position but is shifted by rtDrawCol.x and rtDrawCol.y and drawn at
    // rtDrawCol's own size.
    NGG.DrawTextureRatio(layout, new Rect(rect.x + numWidth * 2 + rtDrawCol.x, rect.y + rtDrawCol.y, rtDrawCol.width, rtDrawCol.height),  txTimeColon);
    NGG.DrawTextureRatio(layout, new Rect(rect.x + numWidth * 2 + colWidth, rect.y, rect.width, rect.height),  GetTimeTexture( second / 10 ));
    NGG.DrawTextureRatio(layout, new Rect(rect.x + numWidth * 3 + colWidth, rect.y, rect.width, rect.height),  GetTimeTexture( second % 10 ));
	
    if ( showCentisecond )
    {
      NGG.DrawTextureRatio(layout, new Rect(rect.x + numWidth * 4 + colWidth + rtDrawCol.x, rect.y + rtDrawCol.y, rtDrawCol.width, rtDrawCol.height), txTimeColon);
      NGG.DrawTextureRatio(layout, new Rect(rect.x + numWidth * 4 + colWidth * 2 , rect.y, rect.width, rect.height), GetTimeTexture( centi / 10 ));
      NGG.DrawTextureRatio(layout, new Rect(rect.x + numWidth * 5 + colWidth * 2 , rect.y, rect.width, rect.height), GetTimeTexture( centi % 10 ));
    }
  }
  
  /// <summary>
  /// Gets the time texture.
  /// </summary>
  /// <returns>The time texture.</returns>
  /// <param name="t">T.</param>
  private Texture GetTimeTexture(int t)
  {
    Texture texture = null;
    // Values outside 0 to 9 return null, which DrawTextureRatio ignores.
    if (0 <= t && t < 10)
    {
      texture = txTimeNums[t];
    }
    return texture;
  }
}
