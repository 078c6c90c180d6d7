using UnityEngine;

public class ObjectAnimation : MonoBehaviour {
  
  public AnimationClip ani;
  public float delay;

  private bool enable = false;

  public void Enable(bool enable)
  {
    this.enable = enable;
  }

  // Use this for initialization
  void Start() {
  
  }
  
  // Update is called once per frame
  void Update()
  {
    if (!enable)
      return;
    if (0 <= delay)
    {
      delay -= Time.deltaTime;
      if (delay < 0)
      {
        animation.Play(ani.name);
      }
    }
  }
}
