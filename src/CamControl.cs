using UnityEngine;

/// <summary>
/// Sits on the main camera and follows the player's car from behind and above, looking at it.
/// ExchangePosCamera steps through the view positions and wraps.
/// </summary>
public class CamControl : MonoBehaviour {
	// Offsets from the car, in the car's own axes.
	public Vector3[] views = { new Vector3(0, 3, -7), new Vector3(0, 6, -12), new Vector3(0, 1.5f, -4) };

	private Transform car;
	private int view = 0;

	public void SetCar(Transform target){
		car = target;
	}

	public void ExchangePosCamera(){
		view = (view + 1) % views.Length;
	}

	// Runs after the cars have moved in this frame.
	void LateUpdate () {
		transform.position = car.position + car.rotation * views[view];
		transform.LookAt (car.position, Vector3.up);
	}
}
