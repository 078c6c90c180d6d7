/*
 * Plays an intro camera animation, then checks each frame until it stops, disables the camera and
 * notifies the main camera's GameController once.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public bool isPlaying;

	public void Play()
	{
		animation.Play();
		isPlaying = true;
	}

	public void Disable()
	{
		camera.enabled = false;
		isPlaying = false;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (!isPlaying)
			return;
		
		if(!animation.isPlaying)
		{
			camera.enabled = false;
			isPlaying = false;

			GameController game = (GameController)GameObject.Find("Main Camera").GetComponent(typeof(GameController));
			game.FinishedIntroCamera();
		}
	}
}
