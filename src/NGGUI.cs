// NG GUI 배치 계산: 영역 안에서 rect의 위치를 구한다
namespace NG
{
  /// <summary>
  /// A rect of floats: x, y, width, height.
  /// </summary>
  public class NGRect
  {
    public float x;
    public float y;
    public float width;
    public float height;

    public NGRect(float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }
  }

  /// <summary>
  /// A size of floats: width, height.
  /// </summary>
  public class NGSize
  {
    public float width;
    public float height;

    public NGSize(float width, float height)
    {
      this.width = width;
      this.height = height;
    }
  }

  public class NGGUI
  {
    /// <summary>
    /// Left, center or right by top, center or bottom.
    /// </summary>
    public enum LAYOUT
    {
      LayoutLT,
      LayoutCT,
      LayoutRT,
      LayoutCC,
      LayoutLB,
      LayoutCB,
      LayoutRB
    }

    /// <summary>
    /// Places rect inside an area of the given size: left and top add x and y, center adds them
    /// to the centered spot, right and bottom count them in from the far edge.
    /// </summary>
    public static NGRect Layout(LAYOUT layout, NGRect rect, NGSize size)
    {
      float x = rect.x;
      float y = rect.y;

      if (layout == LAYOUT.LayoutCT || layout == LAYOUT.LayoutCC || layout == LAYOUT.LayoutCB)
        x = (size.width - rect.width) * 0.5f + rect.x;
      else if (layout == LAYOUT.LayoutRT || layout == LAYOUT.LayoutRB)
        x = size.width - rect.width - rect.x;

      if (layout == LAYOUT.LayoutCC)
        y = (size.height - rect.height) * 0.5f + rect.y;
      else if (layout == LAYOUT.LayoutLB || layout == LAYOUT.LayoutCB || layout == LAYOUT.LayoutRB)
        y = size.height - rect.height - rect.y;

      return new NGRect(x, y, rect.width, rect.height);
    }
  }
}
