using UnityEngine;

public class NGToggleButton : NGButton
{
  /// <summary>
  /// The on texture.
  /// </summary>
  private string onTextureName;
	
  /// <summary>
  /// The off texture.
  /// </summary>
  private string offTextureName;

  private Texture txOff;
  
  private bool clicked = true;

  public bool showtest = false;

  public NGToggleButton()
  {
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="NGToggleButton"/> class.
  /// </summary>
  /// <param name="layout">
  /// A <see cref="LAYOUT"/>
  /// </param>
  /// <param name="rect">
  /// A <see cref="Rect"/>
  /// </param>
  /// <param name="onTextureName">
  /// A <see cref="System.String"/>
  /// </param>
  /// <param name="offTextureName">
  /// A <see cref="System.String"/>
  /// </param>
  /// <param name="function">
  /// A <see cref="delegateResult"/>
  /// </param>
  public NGToggleButton(NG.NGGUI.LAYOUT layout,
                        Rect rect, 
                        string onTextureName, 
                        string offTextureName, 
                        delegateResult function = null,
                        bool debug = false)
    : base(layout, rect, onTextureName, function, debug)
  {
    this.layout = layout;
    this.txOff = (Texture2D)Resources.Load(offTextureName, typeof(Texture2D));
    this.function = function;
  }
	
  public NGToggleButton(NG.NGGUI.LAYOUT layout, 
                        Rect rect, 
                        Rect rtArea, 
                        string onTextureName, 
                        string offTextureName, 
                        delegateResult function)
    : base(layout, rect,rtArea, onTextureName, function)
  {
    this.layout = layout;
    this.txOff = (Texture2D)Resources.Load(offTextureName, typeof(Texture2D));
    this.function = function;
  }
  
  public void On()
  {
    this.clicked = true;
  }
  
  public void Off()
  {
    this.clicked = false;
  }

  public bool IsOn()
  {
    return this.clicked;
  }
  

  public override void DrawMe(bool showLog = false)
  { 
    if ( clicked )
    {
      if ( NGG.ButtonRatio(layout, GetPosition(), GetPosition(rtArea) , this.texture, true) )
      {
        if (function != null)
        {
          Off();
          function(this);
        }
      }
    }
    else
    {
      if ( NGG.ButtonRatio(layout, GetPosition(), GetPosition(rtArea), this.txOff, true) )
      {
        if (function != null)
        {
          On();
          function(this);
        }
      }
    }
  }
}
