using UnityEngine;

public class SeaCollider : MonoBehaviour
{
	CarInterAction carInterAction;
	
	void OnTriggerStay(Collider other)
	{

		// The tag is read from the root, so a collider on any child of a car counts as that car.
		Transform potCar = other.transform.root;
		string potName = potCar.tag;

		if ( potName=="Player" || potName=="AI" ) {
			carInterAction = potCar.GetComponent<CarInterAction>();
			// OnTriggerStay fires on every physics step, so the splash is started only when it is
			// not already playing.
			if (!carInterAction.carToWater.isPlaying){
				carInterAction.carToWater.Play();
			}
		}
	}
}
