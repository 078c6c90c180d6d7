using UnityEngine;

public class LookAtHorizontal : MonoBehaviour
{
    GameObject ca;

	// Use this for initialization
	void Start ()
    {
        ca = GameObject.Find("Main Camera");
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.LookAt(ca.transform);
        transform.Rotate(new Vector3(90, 0, 90));
	}
}
