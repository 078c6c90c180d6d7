/*
 * Static helpers draw labels, textures and buttons with Unity's immediate-mode GUI, so they only
 * work when called from OnGUI. Each method first converts its rect to screen pixels through
 * Layout, which anchors the rect with NGGUI.Layout against the current Screen size and floors each
 * component. The *Ratio methods first multiply x, y, width and height by the shared factor set
 * through SetRatio. The overloads that take ratio arguments use those arguments in place of the
 * shared factor. The textured buttons draw the texture themselves and lay an invisible button over
 * it, so only the click is taken from GUI.Button.
 */
using UnityEngine; // Debug, Rect
using System;
using System.Collections.Generic; // List
using System.Text; // StringBuilder
using NG; // NGRect, NGSize, NGGUI
using LAYOUT = NG.NGGUI.LAYOUT;
using LitJson;

/// <summary>
/// NG GUI System을 지원하는 GUI Script
/// </summary>
public class NGG
{

  private static float ratioW;

  /// <summary>
  /// Shared scale factor for every *Ratio method. As a static float it starts at 0, so ratio-scaled
  /// rects have zero size until SetRatio is called.
  /// </summary>
  private static float ratioH;

  /// <summary>
  /// NGGTime's constructor passes Screen.height / 800, so on a 1600-pixel-tall screen the factor is
  /// 2 and design units are doubled.
  /// </summary>
  public static void SetRatio (float r)
  {
    ratioH = r;
  }

  public static float GetRatio()
  {
    return ratioH;
  }

  #region Label
  //-----------------------------------------------------------------

  public static void Label(LAYOUT layoutType, Rect rect, string text, GUIStyle style)
  {
    Rect rt = Layout(layoutType, rect);
    GUI.Label(rt, text, style);
  }
  
  /// <summary>
  /// Scales both axes by the same factor, e.g. (10, 20, 100, 30) at 1.5 becomes (15, 30, 150, 45)
  /// before layout. The font size is not scaled here; NGLabel scales its own style.
  /// </summary>
  public static void LabelRatio(LAYOUT layoutType, Rect rect, string text, GUIStyle style)
  {
    Rect rt = Layout(layoutType, RectByScale(rect.x, rect.y, rect.width, rect.height, ratioH));
    GUI.Label(rt, text, style);
  }

  #endregion

  #region DrawTexture

  //-----------------------------------------------------------------
  /// <summary>
  /// 비율 맞는 GUI.DrawTexture
  /// </summary>
  /// <param name="layoutType">
  /// A <see cref="LAYOUT"/>
  /// </param>
  /// <param name="rect">
  /// A <see cref="Rect"/>
  /// </param>
  /// <param name="texture">
  /// A <see cref="Texture"/>
  /// </param>
  public static void DrawTextureRatio(LAYOUT layoutType, Rect rect, Texture texture, bool showDebug = false)
  {
    // A null texture draws nothing and returns.
    if (texture == null)
      return;
    // A zero width or height means the texture's native pixel size. That size is then scaled too,
    // so a 64-pixel texture at ratio 1.5 is drawn 96 pixels wide.
    if (rect.width == 0)
      rect.width = texture.width;
    if (rect.height == 0)
      rect.height = texture.height;
    DrawTexture(layoutType, rect, texture, ratioH, showDebug);
  }
  
  public static void DrawTexture(LAYOUT layoutType, Rect rect, Texture texture)
  {
    Rect rt = Layout(layoutType, rect);
    GUI.DrawTexture(rt, texture);
  }

  public static void DrawTexture(LAYOUT layoutType, Rect rect, Texture texture, float ratio, bool showDebug = false)
  {
    if (texture == null)
      return;
    // Uniform scaling: position and size are all multiplied by the same ratio before anchoring.
    Rect temp = new Rect(rect.x * ratio, rect.y * ratio, rect.width * ratio, rect.height * ratio);
    Rect rt = Layout(layoutType, temp);
    if ( showDebug )
      Debug.Log("rt = "+ rt.ToString());
    GUI.DrawTexture(rt, texture);
  }

  public static void DrawTexture(LAYOUT layoutType,
                                 Rect rect, 
                                 Texture texture,
                                 float ratioW,
                                 float ratioH)
  {
    // Horizontal values use ratioW and vertical values use ratioH, so the image can stretch
    // unevenly.
    Rect temp = new Rect(rect.x * ratioW,
                         rect.y * ratioH, 
                         rect.width * ratioW, 
                         rect.height * ratioH );
    Rect rt = Layout(layoutType, temp);
    GUI.DrawTexture(rt, texture);
  }
  //-----------------------------------------------------------------
  #endregion DrawTexture

  #region Button

  //-----------------------------------------------------------------
  /// <summary>
  /// 간단한 텍스처 버튼 
  /// </summary>
  /// <param name="layoutType">
  /// A <see cref="LAYOUT"/>
  /// </param>
  /// <param name="rect">
  /// A <see cref="Rect"/>
  /// </param>
  /// <param name="texture">
  /// A <see cref="Texture"/>
  /// </param>
  /// <returns>
  /// A <see cref="System.Boolean"/>
  /// </returns>
  public static bool Button(LAYOUT layoutType, Rect rect, Texture texture)
  {
    Rect rt = Layout(layoutType, rect);
    // A fresh default GUIStyle has no background, so the button shows only the texture.
    GUIStyle style = new GUIStyle();
    style.stretchWidth = true;

    return GUI.Button(rt, texture, style);
  }

  public static bool Button(LAYOUT layoutType, Rect rect, Texture texture, float ratio)
  {
    Rect temp = new Rect(rect.x * ratio,
                         rect.y * ratio, 
                         rect.width * ratio, 
                         rect.height * ratio);
    Rect rt = Layout(layoutType, temp);
    GUIStyle style = new GUIStyle();
    // The texture is painted first. The button is then given null content and an empty style, so
    // it paints nothing and only reports a click over the same rect.
    if (texture != null)
    {
      GUI.DrawTexture(rt, texture);
    }
    return GUI.Button(rt, (Texture)null, style);
  }
  
  public static bool Button(LAYOUT layoutType, 
                            Rect rect, 
                            Texture texture,
                            float ratioW,
                            float ratioH)
  {
    Rect temp = new Rect(rect.x * ratioW, 
                         rect.y * ratioH, 
                         rect.width * ratioW, 
                         rect.height * ratioH);
    Rect rt =  Layout(layoutType, temp);
    GUIStyle style = new GUIStyle();
    style.stretchWidth = true;
    style.stretchHeight = true;
    style.imagePosition = ImagePosition.ImageLeft;
    return GUI.Button(rt, texture, style);
  }

  /// <summary>
  /// 비율에 맞는 버튼
  /// </summary>
  /// <param name="layoutType">
  /// A <see cref="LAYOUT"/>
  /// </param>
  /// <param name="rect">
  /// A <see cref="Rect"/>
  /// </param>
  /// <param name="texture">
  /// A <see cref="Texture"/>
  /// </param>
  /// <returns>
  /// A <see cref="System.Boolean"/>
  /// </returns>
  public static bool ButtonRatio(LAYOUT layoutType, Rect rect, Texture texture, bool log = false)
  {
    // Same as the ratio overload above, but it uses the shared factor set by SetRatio.
    Rect temp = new Rect(rect.x * ratioH,
                         rect.y * ratioH, 
                         rect.width * ratioH, 
                         rect.height * ratioH);
    Rect rt = Layout(layoutType, temp);
    GUIStyle style = new GUIStyle();
    if (texture != null)
    {
      GUI.DrawTexture(rt, texture);
    }
    
    return GUI.Button(rt, (Texture)null, style);
  }

  public static bool ButtonRatio(LAYOUT layoutType, Rect rect, Rect rtArea, Texture texture, bool log = false)
  {
    Rect temp = new Rect(rect.x * ratioH,
                         rect.y * ratioH, 
                         rect.width * ratioH, 
                         rect.height * ratioH);
    Rect rt = Layout(layoutType, temp);
    // An all-zero rtArea means "use the drawn rect". Otherwise rtArea, scaled and anchored the
    // same way, becomes the hit area, so the clickable region can differ from the image.
    if (rtArea.Equals(new Rect(0, 0, 0, 0)))
    {
      rtArea = rect;
    }
    Rect rtClick = Layout(layoutType, new Rect(rtArea.x * ratioH,
                                               rtArea.y * ratioH, 
                                               rtArea.width * ratioH, 
                                               rtArea.height * ratioH));
    GUIStyle style = new GUIStyle();
    if (texture != null)
    {
      GUI.DrawTexture(rt, texture);
    }
    
    // Only the click rect is tested; the texture rect is used for drawing alone.
    return GUI.Button(rtClick, (Texture)null, style);
  } 
  #endregion Button

  #region rect static 함수

  /// <summary>
  /// Adds component-wise, including width and height, so it works both as an offset and as a
  /// growth.
  /// </summary>
  public static Rect RectAdd(Rect a, Rect b)
  {
    return new Rect(a.x + b.x, a.y + b.y, a.width + b.width, a.height + b.height);
  }

  public static Rect RectByScale(float x, float y, float width, float height, float ratio)
  {
    return new Rect(x * ratio, y * ratio, width * ratio, height * ratio);
  }
  
  public static Rect RectByScale(float x, float y, float width, float height, float ratioWidth, float ratioHeight)
  {
    return new Rect(x * ratioWidth, y * ratioHeight, width * ratioWidth, height * ratioHeight);
  }
  #endregion rect static 함수

  static public Rect Layout(LAYOUT layoutType, Rect rect)
  {
    NGRect rt = NGGUI.Layout( layoutType, new NGRect(rect.x, rect.y, rect.width, rect.height),new NGSize(Screen.width,Screen.height) );
    // FloorToInt rounds toward negative infinity: 12.7 becomes 12 and -0.5 becomes -1.
    return new Rect(Mathf.FloorToInt(rt.x), Mathf.FloorToInt(rt.y),Mathf.FloorToInt(rt.width), Mathf.FloorToInt(rt.height));
  }
}
