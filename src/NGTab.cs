using UnityEngine;

public class NGTab : NGElement
{
  private NGElement clickedButton;

  public NGTab(NG.NGGUI.LAYOUT layout, Rect rect) : base(layout, rect)
  {

  }

  /// <summary>
  /// Draws the chils.
  /// </summary>
  public override void DrawChils ()
  {
    if(childs.Count <= 0)
      return;
    for(int i = childs.Count-1; 0 <= i; i--)
    {
      NGElement element = childs[ i ];
      if(clickedButton != element)
        element.Draw( );
    }
    clickedButton.Draw( );
  }

  //=================================================================
  /// <summary>
  /// Add the specified element.
  /// </summary>
  /// <param name="element">
  /// A <see cref="NGElement"/>
  /// </param>
  public void Add(NGToggleButton element)
  {
    base.Add(element);
    element.function += ClickedTabButton;
    ClickedTabButton(childs[ 0 ]);
  }

  /// <summary>
  /// Clicks the tab.
  /// </summary>
  /// <param name="index">
  /// A <see cref="System.Int32"/>
  /// </param>
  public void ClickTab(int index)
  {
    if(0 <= index && index < childs.Count)
      ClickedTabButton(childs[ index ]);
  }
	
  /// <summary>
  /// Clickeds the tab button.
  /// </summary>
  /// <param name="toggle">
  /// A <see cref="NGElement"/>
  /// </param>
  private void ClickedTabButton(NGElement toggle)
  {
    clickedButton = toggle;
    foreach(NGToggleButton element in childs)
    {
      if(element == toggle)
        element.On( );
      else 
        element.Off( );
    }
  }
}
