/*
 * Turns each collision into a strength between 0.5 and 1, taken from impact speed and angle, and
 * sends it as a "Crash" message.
 */
using UnityEngine;

public class CrashController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}

	void OnCollisionEnter(Collision collInfo)
	{
		if (this.enabled)
		{
			if (collInfo.contacts.Length > 0)
			{
				float speed = Mathf.Clamp01(collInfo.relativeVelocity.magnitude * 0.08f);
				speed *= Mathf.Clamp01(0.3f + Mathf.Abs(Vector3.Dot(collInfo.relativeVelocity.normalized, collInfo.contacts[0].normal)));
				// For example, a speed of 10 gives 0.8; head-on this stays 0.8 and maps to 0.9,
				// while glancing it gives 0.24 and maps to 0.62.
				speed = (speed * 0.5f) + 0.5f;
				SendMessage("Crash", speed);
			}
		}
	}
}
