/*
 * While a root object tagged Player or AI stays in this trigger, starts that car's water sound
 * unless it is already playing.
 */
using UnityEngine;

public class SeaCollider : MonoBehaviour
{
	CarInterAction carInterAction;
	
	void OnTriggerStay(Collider other)
	{

		Transform potCar = other.transform.root;
		string potTag = potCar.tag;

		if ( potTag=="Player" || potTag=="AI" ) {
			carInterAction = potCar.GetComponent<CarInterAction>();
			if (!carInterAction.carToWater.isPlaying){
				carInterAction.carToWater.Play();
			}
		}
	}
}
