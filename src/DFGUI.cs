/*
 * Static layout helper for a virtual resolution. Init derives one uniform scale from the screen
 * size, and ToReal and ToAbsolute convert between virtual and screen rects with it. InParent
 * places a child rect inside its parent by one of nine anchors. DFInput reads scale and posGUI, so
 * Init must run before touches and draw rects are used.
 */
using UnityEngine;

public class DFGUI
{
    public enum FixedType
    {
        Vertical,
        Horizontal
    };

    public enum LayOut
    {
        LeftTop,
        LeftCenter,
        LeftBottom,
        CenterTop,
        Center,
        CenterBottom,
        RightTop,
        RightCenter,
        RightBottom
    };

    public static Vector2 resolution = new Vector2(1424f, 800f);
    public static Vector2 ratioScreen = new Vector2(1.0f, 1.0f);
    public static Matrix4x4 mat = new Matrix4x4();

    public static Vector3 posGUI = Vector3.zero;
    public static Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);

    public static float ratio = 1.0f;

    /// <summary>
    /// The child's x and y are offsets measured inward from the anchored edge, or from centre. For
    /// example, a parent of (0,0,1424,800) with child (10,20,100,50) at RightBottom gives x =
    /// 1424-100-10 = 1314 and y = 800-50-20 = 730.
    /// </summary>
    public static Rect InParent(LayOut layout, Rect rect, Rect rtParent)
    {
        Rect rt = new Rect(0, 0, rect.width, rect.height);

        if (layout == LayOut.LeftTop)
        {
            rt.x = rtParent.x + rect.x;
            rt.y = rtParent.y + rect.y;
        }
        else if (layout == LayOut.LeftCenter)
        {
            rt.x = rtParent.x + rect.x;
            rt.y = rtParent.y + (rtParent.height - rect.height) * 0.5f + rect.y;
        }
        else if (layout == LayOut.LeftBottom)
        {
            rt.x = rtParent.x + rect.x;
            rt.y = rtParent.y + (rtParent.height - rect.height) - rect.y;
        }
        else if (layout == LayOut.RightTop)
        {
            rt.x = rtParent.x + (rtParent.width - rect.width) - rect.x;
            rt.y = rtParent.y + rect.y;
        }
        else if (layout == LayOut.RightCenter)
        {
            rt.x = rtParent.x + (rtParent.width - rect.width) - rect.x;
            rt.y = rtParent.y + (rtParent.height - rect.height) * 0.5f + rect.y;
        }
        else if (layout == LayOut.RightBottom)
        {
            rt.x = rtParent.x + (rtParent.width - rect.width) - rect.x;
            rt.y = rtParent.y + (rtParent.height - rect.height) - rect.y;
        }
        else if (layout == LayOut.CenterTop)
        {
            rt.x = rtParent.x + (rtParent.width - rect.width) * 0.5f + rect.x;
            rt.y = rtParent.y + rect.y;
        }
        else if (layout == LayOut.Center)
        {
            rt.x = rtParent.x + (rtParent.width - rect.width) * 0.5f + rect.x;
            rt.y = rtParent.y + (rtParent.height - rect.height) * 0.5f + rect.y;
        }
        else if (layout == LayOut.CenterBottom)
        {
            rt.x = rtParent.x + (rtParent.width - rect.width) * 0.5f + rect.x;
            rt.y = rtParent.y + (rtParent.height - rect.height) - rect.y;
        }

        return rt;
    }

    /// <summary>
    /// Inverse of ToReal; both rely on the scale set by Init and would divide by zero if it were
    /// zero.
    /// </summary>
    public static Rect ToAbsolute(Rect rect)
    {
        return new Rect(rect.x / scale.x, rect.y / scale.y, rect.width / scale.x, rect.height / scale.y);
    }

    public static Rect ToReal(Rect rect)
    {
        return new Rect(
                rect.x * scale.x, rect.y * scale.y,
                rect.width * scale.x, rect.height * scale.y
        );
    }

    public static void Init(Vector2 resolution, FixedType type)
    {
        DFGUI.resolution = resolution;

        Vector3 pos = Vector3.zero;
        // Horizontal fits the width and Vertical fits the height. Both axes share the chosen
        // factor to keep the aspect ratio; for example, a 2848-pixel-wide screen with width 1424
        // gives a scale of 2. ratio is set only on the Horizontal path.
        if (type == FixedType.Horizontal)
        {
            ratio = Screen.width / resolution.x;

            scale.x = Screen.width / resolution.x;
            scale.y = scale.x;
            scale.z = 1f;

            // ratioScreen keeps the separate per-axis ratios, which can differ from scale when the
            // screen aspect does not match the virtual resolution.
            ratioScreen.x = Screen.width / resolution.x;
            ratioScreen.y = Screen.height / resolution.y;
        }
        else
        {
            scale.y = Screen.height / resolution.y;
            scale.x = scale.y;
            scale.z = 1f;

            ratioScreen.x = Screen.width / resolution.x;
            ratioScreen.y = Screen.height / resolution.y;
        }

        posGUI = pos;
        // The rotation is zero degrees, so the matrix only scales.
        mat = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1f, 0f, 0f)), scale);
    }
}
