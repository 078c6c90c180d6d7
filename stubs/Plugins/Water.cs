// Stand-ins for the standard assets' water scripts (PlanarReflection, WaterBase): they belong to
// the renderer, which is not here, so a tile being rendered draws nothing.
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
	public void WaterTileBeingRendered(Transform tr, Camera currentCam)
	{
	}
}

public class WaterBase : MonoBehaviour
{
	public void WaterTileBeingRendered(Transform tr, Camera currentCam)
	{
	}
}
