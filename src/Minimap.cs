/*
 * Scrolling minimap. Create builds a cropped background element with one marker per Place and one
 * for the player. Each frame Update finds the player car by name, scrolls the crop, turns the
 * player marker by the car's yaw and moves each place marker to its object's position. placeList
 * and listPlace are parallel lists, kept in step by AddPlace and RemovePlace.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so places can be set in the inspector; objectName is looked up with GameObject.Find
/// every frame.
/// </summary>
[System.Serializable]
public class Place
{
	public Texture	texture;
	public Rect		rect;
	public string	objectName;

	public Place(Texture t, Rect r, string name)
	{
		texture = t;
		rect = r;
		objectName = name;
	}
}

public class Minimap : MonoBehaviour 
{
	public Rect	rect;
	public Rect rtCrop;
	public Texture	txBGMinimap;
	public Texture	txAcc;
	public Texture	txQuest;
	public List<Place>	placeList;

	private DFElement	eMinimap;
	private DFElement	eMyPosition;
	
	private DFElement	eQuestPosition;

	private List<DFElement> listPlace;
	public DFElement GetElement()
	{
		return eMinimap;
	}

	public void	AddPosition()
	{

	}

	public void	Create()
	{
		eMinimap = new DFCropElement(DFGUI.LayOut.LeftTop, rect, rtCrop, txBGMinimap);
		listPlace = new List<DFElement> ();
		for (int i = 0; i < placeList.Count; i++) {
			listPlace.Add(eMinimap.Add(new DFElement(DFGUI.LayOut.LeftTop, new Rect(0, 0, 30, 30), placeList[i].texture)));
		}
		eMyPosition = eMinimap.Add(new DFElement(DFGUI.LayOut.LeftTop, new Rect(rect.x+rect.width/2-15, rect.y+rect.height/2-15, 30, 30), txAcc));
	}

#region util
	/// <summary>
	/// Maps world x from -320..330 and z from 340..-340 onto the crop size, with higher z at the
	/// top: with a 200x200 crop, (5, 0, 0) maps to (100, 100). Update repeats these bounds, so both
	/// must change together.
	/// </summary>
	private Vector2	PositionOnMinimap(Vector3 pos)
	{
		Vector3	rtStart = new Vector3(-320, 0, 340);
		Vector3	rtEnd	= new Vector3(330, 0, -340);
		
		float	rW = rtCrop.width;
		float	rH = rtCrop.height;
		
		float rX = ((pos.x-rtStart.x)/(rtEnd.x-rtStart.x)) * rW;
		float rY = rH-((pos.z-rtEnd.z)/(rtStart.z-rtEnd.z)) * rH;
		return new Vector2(rX, rY);
	}
#endregion

	void	Update () 
	{
		GameObject dorvotroCar = GameObject.Find("DorvotroCar");
		// Create must have run first; until then nothing is updated.
		if (dorvotroCar == null || eMinimap == null)
			return;

		Transform	playerCar = dorvotroCar.transform;

		Vector3	pos 	= playerCar.position;
		Vector3 rtStart = new Vector3(-320, 0, 340);
		Vector3	rtEnd	= new Vector3(330, 0, -340);

		float rW = rtCrop.width;
		float rH = rtCrop.height;
	
		// The offset is half the size difference minus the car's map point, so the player marker's
		// rect below works out to (rtCrop.width - rect.width)/2 - 15 wherever the car is.
		float rX = -rect.width/2+rW/2- ((pos.x-rtStart.x)/(rtEnd.x-rtStart.x)) * rW;
		float rY = -rect.height/2+rH/2- (rH-((pos.z-rtEnd.z)/(rtStart.z-rtEnd.z)) * rH);

		DFCropElement eCrop = (DFCropElement)eMinimap;
		eCrop.ChangeCropRect(new Rect(rX, rY, rtCrop.width, rtCrop.height));
		
		eMyPosition.SetAngle(playerCar.rotation.eulerAngles.y);
		Vector2	thePos = PositionOnMinimap(pos);
		eMyPosition.SetRect(new Rect(rX+thePos.x-15, rY+thePos.y-15, 30, 30));
		
		for (int i = 0; i < placeList.Count; i++) {
			GameObject placeObject = GameObject.Find(placeList[i].objectName);
			// A place whose object is not found keeps its last rect.
			if (placeObject == null)
				continue;
			Vector2	thePos2 = PositionOnMinimap(placeObject.transform.position);
			listPlace[i].SetRect(new Rect(thePos2.x+rX-(placeList[i].rect.width/2), thePos2.y+rY-(placeList[i].rect.height/2),
			                              placeList[i].rect.width, placeList[i].rect.height));
		}
	}


	/// <summary>
	/// Returns the new count, which is one more than the new entry's index.
	/// </summary>
	public int AddPlace (Vector2 pos, string name)
	{
		listPlace.Add(eMinimap.Add(new DFElement(DFGUI.LayOut.LeftTop, new Rect(0, 0, 30, 30), txQuest)));
		placeList.Add(new Place(txQuest, new Rect(0, 0, 30, 30), name));
		return listPlace.Count;
	}

	public	void	RemovePlace (string name)
	{
		foreach (Place pl in placeList) {
			if (pl.objectName == name) {
				int i = placeList.IndexOf(pl);
				eMinimap.Remove(listPlace[i]);
				listPlace.RemoveAt(i);
				// Leaving the loop right after removing keeps foreach from failing on the changed
				// list, and only the first match is removed.
				placeList.Remove(pl);
				break;
			}
		}
	}
} 
