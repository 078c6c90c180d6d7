/*
 * Orbits the camera around target at a pitch angle and yaw offset, placing it distance behind and
 * aiming just above the target. Input code calls DragStart, then Drag on each move, then DragEnd;
 * dragging turns the yaw offset and pitch. In smooth mode distance follows car speed and yaw eases
 * in. Otherwise distance walks toward the value set by ChangeDistance and yaw snaps.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour 
{
	public GUIText textDebug;
	public Transform target;
	private float distance = 25.0f;
	public float height = 2.0f;
	public float targetHeight = 1.0f;
	
	private float angle = 45.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	public float rotationX = 0.0f;
	public float rotationY = 0.0f;
	
	private float minDistance = 34.0f;
	private float maxDistance = 44.0f;
	public float distanceSpeed = 15.0f;
	
	private float wantedDistance;
	
	private bool smoothMode = false;
	
	
	private bool enablePanning;
	
	private Vector2 oldPosition;
	private float dragSpeedX = 10.0f;
	private float dragSpeedY = 10.0f;
	
	public float GetMaxDistance() 
	{
		return maxDistance;
	}
	
	public float GetMinDistance()
	{
		return minDistance;
	}
	
	public void ChangeDistance( float dist )
	{
		print( "ChangeDistance " + dist );
		wantedDistance = dist;
	}
	
	public void StartPan(Vector2 position)
	{
		oldPosition = position;
	}
	
	public void DragStart(Vector2 position)
	{
		oldPosition = position;		
		enablePanning = true;
	}
	
	public void Drag(Vector2 position)
	{
		if( enablePanning == false )
			return;
		
		Vector2 delta = position - oldPosition;
		oldPosition = position;
		
		float deltaX = delta.x;
		float deltaY = delta.y;
		
		// The delta is scaled by frame time: a 30-unit vertical move at dt 0.02 adds 30*10*0.02 =
		// 6 degrees of pitch, then clamped to 20..80.
		rotationY = rotationY + deltaX*dragSpeedX*Time.deltaTime;
		angle += deltaY*dragSpeedY*Time.deltaTime;
    	angle = Mathf.Min(Mathf.Max(20.0f,angle ), 80.0f);
	}
	
	public void DragEnd()
	{
		enablePanning = false;
	}
	
	public void Rotate( float x, float y )
	{
		rotationY = x;
		// Unlike Drag, sets the yaw offset absolutely and adds to pitch without the 20..80 clamp.
		angle += y;
	}
	
	// Use this for initialization
	void Start() 
	{ 
		wantedDistance = distance;
	}
	
	public void SetSmoothMode( bool on )
	{
		smoothMode = on;
	}
	
	public void EnablePanning( bool enable )
	{
		enablePanning = enable;
	}
	
	void DebugPrint( string text )
	{
		if( textDebug )
		{
			textDebug.text = text;
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
	}

	void LateUpdate() 
	{
		if (!target)
			return;
		
		float wantedRotationAngle = target.eulerAngles.y + rotationY;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		if( smoothMode  )
		{
			GameObject carObject = GameObject.Find(RP3D.GetCarName());
			
			if(carObject)
			{
				Car carScript = (Car)carObject.GetComponent(typeof(Car));
				
				if( carScript )
				{
					float speed = carScript.GetSpeed();				
					// Speed 0 gives 34, 13.5 gives 44, and faster speeds go past maxDistance.
					distance = minDistance + (maxDistance-minDistance)*speed/(13.5f);
				}
			}
		
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);
		}
		else
		{
			if( wantedDistance != distance )
			{
				float dir = Mathf.Sign(wantedDistance-distance);
				
				// Moves distanceSpeed units per second and snaps when it overshoots: from 25
				// toward 34 at dt 0.1 gives 26.5.
				distance += Time.deltaTime*distanceSpeed*dir;
				
				if( dir != Mathf.Sign(wantedDistance - distance))
				{
					distance = wantedDistance;
				}
			}
		
			currentRotationAngle = wantedRotationAngle;
		}
		
		currentHeight = wantedHeight;

		Quaternion currentRotation = Quaternion.Euler(angle, currentRotationAngle, 0);
		
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		Vector3 tempPos = target.transform.position;
		tempPos.y = currentHeight+targetHeight;
		
		transform.LookAt(tempPos);
	}
}
