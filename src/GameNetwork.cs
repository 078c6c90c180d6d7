/// <summary>
/// Builds relative query URLs for account, score, rank and play-log requests and passes each, with
/// the caller's callback, to the inherited Send. The score, rank and log URLs also carry gameCode
/// as gc.
/// </summary>
public class GameNetwork : DorvotroNetwork
{
    /// <summary>
    /// Read at each call, so changing it before a request sends that request's gc with the new
    /// value.
    /// </summary>
    public int gameCode = 1;

	public GameNetwork()
	{
	}

    public void CreateID(string id, string pw, delegateResult function)
    {
        UnityEngine.MonoBehaviour.print("CreateID");
        // EscapeURL keeps characters such as & or = in id or pw from splitting the query into
        // extra parameters.
        string url = "acc/CreateID.aspx?id="+UnityEngine.WWW.EscapeURL(id)+"&pw="+UnityEngine.WWW.EscapeURL(pw);

        Send (url, function);
    }

    public void LogIn(string id, string pw, delegateResult function)
    {
        string url = "acc/LogIn.aspx?id="+UnityEngine.WWW.EscapeURL(id)+"&pw="+UnityEngine.WWW.EscapeURL(pw);

        Send (url, function);
    }

    public void SetScore(string id, int score, delegateResult function)
    {
        // score and gameCode are ints, so their decimal text goes in unescaped, e.g. sc=-5.
        string url = "score/SetScore.aspx?id="+UnityEngine.WWW.EscapeURL(id)+"&gc="+gameCode+"&sc="+score;

        Send (url, function);
    }

    public void GetRank(string id, delegateResult function)
    {
        string url = "score/GetRank.aspx?id="+UnityEngine.WWW.EscapeURL(id)+"&gc="+gameCode;

        Send (url, function);
    }

    /// <summary>
    /// function defaults to null, so callers may log play without supplying a callback.
    /// </summary>
    public void PlayLog(string id, delegateResult function = null)
    {
        string url = "Log/PlayLog.aspx?id="+id+"&gc="+gameCode;

        Send (url, function);
    }
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
