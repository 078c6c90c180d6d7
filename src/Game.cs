public class Game
{
    public Game ()
    {
    }

    public static GameNetwork GameNetwork ()
    {
        GameNetwork gameNetwork = UnityEngine.GameObject.Find("GameNetwork").GetComponent<GameNetwork>();

        return gameNetwork;
    }
}
