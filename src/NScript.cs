/*
 * Base behaviour whose PrintDebug logs only when showDebug is set.
 */
using UnityEngine;

public class NScript : MonoBehaviour 
{
	public bool		showDebug;
	public bool 	showLog;


	private string	log;

	public void	PrintDebug(string text)
	{
		if (showDebug) print(text);
	}



}
