/// <summary>
/// Finds the scene object named "GameNetwork" and returns its GameNetwork component.
/// </summary>
public class Game
{
    public Game ()
    {
    }

    public static GameNetwork GameNetwork ()
    {
        return UnityEngine.GameObject.Find("GameNetwork").GetComponent<GameNetwork>();
    }
}
