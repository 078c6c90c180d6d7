using UnityEngine;

public class CollisionController : MonoBehaviour {
	public int demage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collider)
	{
	}
}
