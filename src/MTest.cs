/*
 * Blinks the renderer of go by toggling it every time seconds. The phase is taken from the game's
 * running time, so blinkers created at different moments stay in step.
 */
using UnityEngine;

public class MTest : MonoBehaviour
{
    public float time = 1.0f;
    public float startTime = 0;
    double remainTime = 0;

    public GameObject go;
    GameController game;

    // Use this for initialization
    void Start () {
	    game = (GameController)GameObject.Find("Main Camera").GetComponent(typeof(GameController));

        float gameTime = game.GetTime() / time;
        // Example: time 1, game time 2.3 and startTime 0 give remainTime 0.3, so the first toggle
        // comes 0.7 seconds later.
        remainTime = (gameTime - Mathf.Floor(gameTime)) * time - startTime;
    }
	
	// Update is called once per frame
	void Update () {
        remainTime += Time.deltaTime;
        if (time < remainTime)
        {
            go.renderer.enabled = !go.renderer.enabled;
            remainTime -= time;
        }
	}
}
