using UnityEngine;

public class ShipMove : MonoBehaviour {
	public Vector3 speedDir = new Vector3(0,-0.01f,0);
	public Vector3 anchor = new Vector3(0,0,0);

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The object turns by Time.deltaTime degrees each frame, about one degree per second
		// around the anchor.
		transform.RotateAround (anchor, speedDir, Time.deltaTime);
	}
}
