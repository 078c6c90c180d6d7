/*
 * Scrolls the main texture by time times speed, keeping only the fractional part: 2.75 becomes
 * 0.75, -1.25 becomes -0.25.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour 
{

	public float scrollSpeedX = 0.0f;
	public float scrollSpeedY = 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector2 uvOffset = new Vector2( Float2OffsetValue( Time.time * scrollSpeedX ), 
										Float2OffsetValue( Time.time * scrollSpeedY ));
		
		renderer.material.SetTextureOffset ("_MainTex", uvOffset );
	}
	
	float Float2OffsetValue( float f )
	{
		return f - (int)f;
	}
}
