/*
 * Static game-wide helpers: stores the chosen car number in PlayerPrefs, builds the car's object
 * name, finds its Car component and loads numbered textures from Resources.
 */
using UnityEngine;

public class RP3D {
	
	public static bool useOil = false;
	public static bool useHeart = false;
	
	public static int[] goldTimes = new int[]{300,135, 56,150, 76,66,100,230};
	public static int[] limitTime = new int[]{180,180,180, 180,180,180,150,180,120,120,150,180,
			180,30,180,120,120,180,120,180,120,180,150,180,240,300,180,240,300,240};
	
	private static int carIndex = 1;
	
	public static int GetCarIndex()
	{
		int s = PlayerPrefs.GetInt("SelectedCar");
		// An unset key reads as 0, so a fresh install selects car 1.
		if( s < 1 )
			s = 1;
		
		return s;
	}

	public static void ChangeCar( int index )
	{
		
		PlayerPrefs.SetInt("SelectedCar", index);
		carIndex = index;
		
    }
	
	public static string GetCarName()
	{
		// Uses carIndex, which only ChangeCar updates; it does not reread PlayerPrefs.
		return "DorvotroCar" + carIndex;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public static void LoadTextures(Texture[] textures, string format, int count)
	{
		// Fills slots 0 to count-1, so textures must hold at least count entries.
		for (int i=0; i<count; i++)
		{
			textures[i] = (Texture2D)Resources.Load(string.Format(format, i), typeof(Texture2D));
		}
	}
	
	public static Car GetDorvotroCar()
	{
		GameObject carObject = GameObject.Find(GetCarName());
		
		if( carObject == null )
			return null;
		
		return carObject.GetComponent<Car>();
	}
}
