/*
 * Draws a non-negative integer using one texture per digit, loaded with string.Format(format,
 * 0..9). Digits run left to right from the element position, or, when reverse is set, are
 * right-aligned to the element's right edge. Each step advances by the digit texture's width plus
 * gap, and a negative gap makes digits overlap. Positions stay unscaled until DrawTextureRatio
 * applies the shared ratio.
 */
using UnityEngine;

/// <summary>
/// NG number.
/// </summary>
public class NGNum : NGElement
{
  /// <summary>
  /// The number.
  /// </summary>
  private int number;
  
  private int gap;
  
  private Texture[] txNum;

  private bool reverse = false;

  public NGNum(NG.NGGUI.LAYOUT layout, Rect rect, string format, int number, int gap = 0, bool reverse = false) : base(layout, rect)
  {
    this.number = number;
    this.gap = gap;
    this.reverse = reverse;
    txNum = new Texture[10];
    for (int i = 0 ; i < 10 ; i++)
      txNum[ i ] = (Texture2D)Resources.Load(string.Format(format,i), typeof(Texture2D));
  }

  public int GetNumber()
  {
    return number;
  }

  /// <summary>
  /// Negative values are logged and ignored, which keeps every digit index between 0 and 9.
  /// </summary>
  public void ChangeNumber(int number)
  {
    if (number < 0)
    {
      Debug.Log("number = "+ number);
      return;
    }
    this.number = number;
  }

  public override void DrawMe(bool showLog = false)
  {
    int length = number.ToString().Length;
    float t = 0;

    if (reverse)
    {
      for (int i = 0 ; i < length ; i++)
      {
        // Gives the i-th digit from the right, e.g. 407 with i = 1 gives 407 / 10 % 10 = 0.
        int n = number / (int)Mathf.Pow(10, i) % 10;
        
        Rect temp = GetPosition();

        // Starts at the right edge and subtracts the running width, so the least significant digit
        // is rightmost. With right edge 100, 20-wide digits and gap 2, x is 80 for the first digit
        // and 100 - 42 = 58 for the second.
        temp.x = temp.x + temp.width;
        temp.width = txNum[n].width;
        temp.height = txNum[n].height;

        t += temp.width;
        temp.x -= t;

        NGG.DrawTextureRatio(NG.NGGUI.LAYOUT.LayoutLT, temp, txNum[n]);
        t += gap;
      }
    } else {
      for (int i = length - 1 ; 0 <= i ; i--)
      {
        int n = number / (int)Mathf.Pow(10, i) % 10;
        Rect temp = GetPosition();

        temp.x = temp.x + t;
        temp.width = txNum[n].width;
        temp.height = txNum[n].height;

        NGG.DrawTextureRatio(NG.NGGUI.LAYOUT.LayoutLT, temp, txNum[n]);
        t += txNum[n].width + gap;
      }
    }
  }
}
