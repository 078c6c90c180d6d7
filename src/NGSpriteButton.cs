using System;

using UnityEngine;

//-----------------------------------------------------------------
/// <summary>
/// Sprite Button.
/// </summary>
public class NGSpriteButton : NGElement
{
  /// <summary>
  /// Result Delegate
  /// </summary>
  public delegate void delegateResult(NGElement element);
  
  /// <summary>
  /// The count image.
  /// </summary>
  protected int countImage;
	
  /// <summary>
  /// The array of Texture
  /// </summary>
  protected Texture[] txImages;
	
  /// <summary>
  /// The Frame Per Seconds.
  /// </summary>
  protected float fps;
	
  /// <summary>
  /// The current index.
  /// </summary>
  protected int currIndex;
	
  /// <summary>
  /// The play time.
  /// </summary>
  protected float playTime;

  /// <summary>
  /// result
  /// </summary>
  public delegateResult function = null;
  //-----------------------------------------------------------------
  
  //=================================================================
  /// <summary>
  /// Initializes a new instance of the <see cref="NGSpriteButton"/> class.
  /// </summary>
  /// <param name="layout">
  /// A <see cref="LAYOUT"/>
  /// </param>
  /// <param name="rect">
  /// A <see cref="Rect"/>
  /// </param>
  /// <param name="format">
  /// A <see cref="System.String"/>
  /// </param>
  /// <param name="count">
  /// A <see cref="System.Int32"/>
  /// </param>
  /// <param name="fps">
  /// A <see cref="System.Single"/>
  /// </param>
  public NGSpriteButton( NG.NGGUI.LAYOUT layout,
                         Rect rect, 
                         delegateResult function, 
                         string format, 
                         int count,
                         float fps = 20) 
    : base(layout, rect)
  {
    this.countImage = count;
    this.function = function;
    this.fps = fps;
    this.txImages = new Texture[ count ];
    RP3D.LoadTextures(txImages, format, count);
  }
  
  //=================================================================
  /// <summary>
  /// Sets the visible.
  /// </summary>
  /// <param name="show">
  /// A <see cref="System.Boolean"/>
  /// </param>
  public override void Show(bool show)
  {
    this.show = show;
    if (!show)
      this.playTime = 0;
  }
  
  //=================================================================
  //-----------------------------------------------------------------
  /// <summary>
  /// Draws me.
  /// </summary>
  public override void DrawMe ( bool showLog = false )
  {
    if(!show)
      return;
    NGG.DrawTextureRatio(this.layout, rect, CurrImage());
    if(NGG.ButtonRatio(this.layout, rect, CurrImage()))
      function(this);
  }

  //=================================================================
  /// <summary>
  /// Update the specified f.
  /// </summary>
  /// <param name="dt">
  /// A <see cref="System.Single"/>
  /// </param>
  public void Update(float dt)
  {
    if(!show)
      return;
    playTime = playTime + dt;
    currIndex = (int)(playTime * fps) % countImage;
  }
  
  //=================================================================
  //-----------------------------------------------------------------
  /// <summary>
  /// Currents the image.
  /// </summary>
  /// <returns>
  /// A <see cref="Texture"/>
  /// </returns>
  protected Texture CurrImage()
  {
    return txImages[ currIndex ];
  }
  //-----------------------------------------------------------------		
}
