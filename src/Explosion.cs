using UnityEngine;
using System.Collections.Generic;

public class Explosion : MonoBehaviour {

	public float thisMagnitude = 5; // Minimal vel. magnitude for active hit
	public GameObject explosion; // Explosion prefab
	public float explosionRadius = 5f;
	public float explosionPower = 10f;
	public float explosionDamage = 100f;

	void Start () {
		
	}

	void Update () {
		CheckMove();
	}

	void CheckMove()
	{
		float mag = GetComponent<Rigidbody>().velocity.magnitude;
		// Any speed above thisMagnitude, for example after being rammed, sets off the explosion.
		if(mag > thisMagnitude){
			// Add effect
			AddExplo();
		}
	}

	// Add Expolosion
	public void AddExplo(){
		// Create exlosion property
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
		// A car with several colliders is pushed and damaged once.
		HashSet<Transform> hitCars = new HashSet<Transform>();
		foreach (Collider hit in colliders)
		{
			if (!hit)
				continue;
			
			// Only cars
			if((hit.transform.root.tag == "Player" || hit.transform.root.tag == "AI") && hitCars.Add(hit.transform.root))
			{
				// Apply power
				hit.transform.root.GetComponent<Rigidbody>().AddExplosionForce(explosionPower * 10000, explosionPos, explosionRadius, 3.0f);
				// Calculate damage
				Vector3 closestPoint = hit.transform.root.GetComponent<Rigidbody>().ClosestPointOnBounds(explosionPos);
				float distance = Vector3.Distance(closestPoint, explosionPos);
				// Damage falls off linearly with distance. At 2 inside a radius of 5, the car
				// takes 0.6 of explosionDamage, which is 60.
				float hitPoints = 1.0f - Mathf.Clamp01(distance / explosionRadius);
				hitPoints *= explosionDamage; 
				hit.transform.root.GetComponent<CarInterAction>().ApplyDamage(hitPoints);
			}
		}
		Instantiate(explosion, explosionPos, Quaternion.identity);
		// Removing this component stops further Update calls, and OnDestroy then removes the whole
		// object.
		Destroy(this);
	}

	// Destroy parent
	void OnDestroy()
	{
		Destroy(gameObject);
	}
}
