/*
 * The player's car. Each frame it reads the pedals, the steering wheel and the gear from the
 * GameController on "Main Camera": the accelerator speeds it up in the gear's direction, the brake
 * slows it to a stop, and with neither it rolls to a stop. The wheel's angle (-360 to 360) turns it
 * in proportion to its speed. The motion lives in rigidbody.velocity, which the engine applies.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
	public float maxSpeed = 13.5f;
	public float acceleration = 6.0f;
	public float brakeDeceleration = 20.0f;
	public float rollDeceleration = 3.0f;
	
	// Degrees per second with the wheel at a full turn (360) and the car at maxSpeed.
	public float maxTurnSpeed = 90.0f;
	
	GameController game;
	
	public float GetSpeed()
	{
		return rigidbody.velocity.magnitude;
	}
	
	public void Restart()
	{
		GameObject start = GameObject.Find("StartPosion");
		if (start != null)
		{
			transform.position = start.transform.position;
			transform.rotation = start.transform.rotation;
		}
		
		rigidbody.velocity = Vector3.zero;
	}
	
	// CrashController's collision message: one point of damage.
	public void Crash(float strength)
	{
		print ("Crash : strength = " + strength);
		game.Crash(1);
	}
	
	void Start ()
	{
		game = (GameController)GameObject.Find("Main Camera").GetComponent(typeof(GameController));
	}
	
	void Update ()
	{
		// Signed speed along the car's nose: negative while reversing.
		float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
		
		if (game.IsDownAcc())
		{
			float direction = game.GetGearD() ? 1.0f : -1.0f;
			speed = Mathf.Clamp(speed + direction * acceleration * Time.deltaTime, -maxSpeed, maxSpeed);
		}
		else if (game.IsDownBreak())
		{
			speed = Mathf.MoveTowards(speed, 0, brakeDeceleration * Time.deltaTime);
		}
		else
		{
			speed = Mathf.MoveTowards(speed, 0, rollDeceleration * Time.deltaTime);
		}
		
		// Reversing turns the other way, as the signed speed does.
		float turn = game.GetAngleHandler() / 360.0f * maxTurnSpeed * speed / maxSpeed;
		transform.Rotate(0, turn * Time.deltaTime, 0);
		
		rigidbody.velocity = transform.forward * speed;
	}
}
