/*
 * Scales the object's x and y by a sine wave around 1, and updates only while the object is
 * visible.
 */
using UnityEngine;

public class PulseScale : MonoBehaviour {
  public float amp = 0.05f;
  public float speed = 10f;
  void Awake() {
    this.enabled = true;
  }
  void OnBecameVisible() {
    this.enabled = true;
  }
  void OnBecameInvisible() {
    this.enabled = false;
  }
  void Update () {
    // Real time keeps the pulse running when timeScale is 0. With amp 0.05 the scale swings
    // between 0.95 and 1.05.
    float f = 1f + amp * Mathf.Sin(speed * Time.realtimeSinceStartup);
    this.transform.localScale = new Vector3(f, f, 1);
  }  
}
