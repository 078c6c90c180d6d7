using UnityEngine;

public class NPCCar : MonoBehaviour {

  public float remainTime;

  // Use this for initialization
  void Start() {
  }

  // Update is called once per frame
  void Update() {
    if (remainTime < 0)
      return;

    remainTime -= Time.deltaTime;
    if (remainTime < 0)
    {
      animation.Play();
    }
  }
}
