/*
 * Floats this object above markObj with a sine bob while keeping it turned toward the main camera.
 */
using UnityEngine;

public class MarkerControl : MonoBehaviour {

  public Transform markObj;

  public float markUp = 1.5f;
  public float amplitude = 0.5f;
  public float speed = 5.0f;

  void Start () {
		
  }

  // Update is called once per frame
  void Update () {

    transform.LookAt (Camera.main.transform.position, Vector3.up);
    // With the defaults, the height above markObj swings between 1.0 and 2.0, and one full cycle
    // takes 2π/5, about 1.26 seconds.
    transform.position = new Vector3 (markObj.position.x, markUp + markObj.position.y + amplitude * Mathf.Sin (speed * Time.time), markObj.position.z);
  }
}
