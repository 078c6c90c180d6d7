/*
 * Follows target at a fixed pitch, placing the camera distance behind along the target's yaw and
 * aiming above it. In smooth mode distance scales with the car Rigidbody's speed and yaw eases in;
 * otherwise distance steps toward ChangeDistance's value and yaw snaps.
 */
using UnityEngine;

public class SmothFollow : MonoBehaviour 
{
	public Transform target;
	public float distance = 9.0f;
	public float height = 2.0f;
	public float targetHeight = 1.0f;
	
	public float angle = 25.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	public float maxDistance;
	public float minDistance;
	
	public float distanceSpeed = 15.0f;
		
	public Rigidbody car;
	
	float wantedDistance;
	
	private bool smoothMode = false;
	
	public void ChangeDistance( float dist )
	{
		wantedDistance = dist;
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
	
	void LateUpdate() 
	{
		if (!target)
			return;
			
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		if( smoothMode  )
		{
			if( car )
			{
				float speed = car.velocity.magnitude;		
				// Linear in speed: 0 gives minDistance, 13.5 gives maxDistance, and higher speeds
				// go past it.
				distance = minDistance + (maxDistance-minDistance)*speed/(13.5f);
			}
		
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);
		}
		else
		{
			if( wantedDistance != distance )
			{
				float dir = Mathf.Sign(wantedDistance-distance);
				
				distance += Time.deltaTime*distanceSpeed*dir;
				
				// A sign change means this step overshot, so distance snaps to the wanted value
				// instead of oscillating.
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
		
		// Looks at the target's horizontal position raised to its y plus height plus targetHeight.
		transform.LookAt(tempPos);
	}
}
