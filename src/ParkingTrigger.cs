/*
 * Runs the player through a sequence of ParkingZoneTrigger bays, showing only the current one.
 * When the car has stayed in it for over 0.2 seconds, facing within 90 degrees of the bay's
 * direction, the step goes to GameController and the next bay appears. After the last bay the
 * level clears. Start must find GameController on "Main Camera" before Init runs.
 */
using UnityEngine;

public class ParkingTrigger : MonoBehaviour 
{
	public bool randomParkingZone;
	public ParkingZoneTrigger[] parkingZone;
	public bool bSendMessage;
	
	/// <summary>
	/// Static, so every ParkingTrigger instance shares it; a 1-based index into parkingZone.
	/// </summary>
	private static int currStep = 1;
	private GameController game;
	
	private int successStep;
	private int totalStep = 1;
	
	private float parkingTime;
	
	public void RestartZone()
	{
		foreach( ParkingZoneTrigger one in parkingZone)
		{
			one.Restart();
		}
	}
	
	public void Restart()
	{
		Init();
	}
	
	void Init() 
	{
		currStep = 1;
		successStep = 0;
		
		if( randomParkingZone == true )
		{
			int index = Random.Range(1, parkingZone.Length+1);
			ShowParkingZone(index);
			totalStep = index;
			currStep = index;
		}
		else
		{
			ShowParkingZone(1);
			game.SetTotalStep(totalStep);
		}
	}
	
	void Start () 
	{
		game = (GameController)GameObject.Find("Main Camera").GetComponent(typeof(GameController));
		
		totalStep = parkingZone.Length;
		Init();
	}
	
	void Update () 
	{
		// Stops checking once the current step has succeeded; after the final bay Success leaves
		// currStep unchanged, so this holds until Restart.
		if( successStep == currStep )
			return;
		
		if( parkingZone[currStep-1].IsEnter() )
		{
			Transform target = RP3D.GetDorvotroCar().transform;
			float targetY = target.eulerAngles.y;		
			float selfY = parkingZone[currStep-1].transform.eulerAngles.y;
			
			// Both yaws lie in 0 to 360, so accepting above 270 covers wraparound: car at 350 and
			// bay at 10 give 340, counted as aligned.
			float angle = Mathf.Abs(targetY - selfY);
			if( (angle < 90.0f || 270.0f < angle ) )
			{	
				if( 0.2f < parkingTime )
				{	
					Success();
					parkingTime = 0.0f;
				}
				else
				{
					parkingTime += Time.deltaTime;
				}
			}
			else
			{
				// 거꾸로 주차했음으로 다 실패^^ㅋ
				game.RevertPark();
			}
		}
		else
		{
			parkingTime = 0.0f;
		}
	}
	
	void ShowParkingZone(int step)
	{
		for( int i=0 ; i<parkingZone.Length; i++ )
		{
			if( step == (i+1) )
			{
				print( "parking : parkingZone[i] = " + parkingZone[i] );
				parkingZone[i].gameObject.SetActive(true);				
				parkingZone[i].Enable(true);
			}
			else
			{
				parkingZone[i].gameObject.SetActive(false);
			}
		}
	}
	
	void Success()
	{
		int nextStep = 0;
		
		game.SetCurrStep(currStep);
		
		if( currStep == totalStep )
		{
			game.ClearLevel();			
			nextStep = currStep;
		}
		else
		{
			nextStep = currStep+1;
			ShowParkingZone(nextStep);
		}
		
		if( bSendMessage == true )
		{
			SendMessage("MsgEntered", currStep);
		}
		
		parkingZone[currStep-1].Enable(false);
		successStep = currStep;
		currStep = nextStep;
	}
}
