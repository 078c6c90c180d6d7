/*
 * When this trigger touches a collider that carries GroundCollisionController, it calls Crash(5)
 * on the main camera's GameController.
 */
using UnityEngine;

public class BoxCollisionController : MonoBehaviour
{
	public GameController game;

	private void OnTriggerEnter(Collider collider)
	{
		GroundCollisionController g = (GroundCollisionController)collider.GetComponent(typeof(GroundCollisionController));
		print ("OnTrigger : g = " + g);
		if (g == null)
			return;

		game.Crash(5);
	}

	private void Start()
	{
		// Overwrites any value set in the inspector, so an object named Main Camera must exist at
		// start.
		game = (GameController)GameObject.Find("Main Camera").GetComponent(typeof(GameController));
	}

	private void Update()
	{
	}
}
