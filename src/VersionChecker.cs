using UnityEngine;

/// <summary>
/// Declares a component whose Start and Update contain no code.
/// </summary>
public class VersionChecker : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
