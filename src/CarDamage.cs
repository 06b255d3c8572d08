using UnityEngine;

/// <summary>
/// Dents the car's body parts on hard hits; Restore puts every part back where it was.
/// </summary>
public class CarDamage : MonoBehaviour {
	public Transform[] parts;         // body parts that take dents
	public float minSpeed = 10f;      // slower hits leave no dent
	public float dentFactor = 0.02f;  // dent depth per unit of hit speed
	public float maxDent = 0.3f;      // deepest dent of one part

	private Vector3[] startPositions;

	void Start () {
		startPositions = new Vector3[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			startPositions[i] = parts[i].localPosition;
	}

	void OnCollisionEnter (Collision collision) {
		float speed = collision.relativeVelocity.magnitude;
		if (speed < minSpeed)
			return;
		// The part nearest the contact is pushed in toward the car's centre, no deeper than maxDent.
		int hit = 0;
		for (int i = 1; i < parts.Length; i++)
			if (Vector3.Distance(parts[i].position, collision.contacts[0].point) < Vector3.Distance(parts[hit].position, collision.contacts[0].point))
				hit = i;
		Vector3 dented = parts[hit].localPosition - startPositions[hit].normalized * (speed * dentFactor);
		if (Vector3.Distance(dented, startPositions[hit]) > maxDent)
			dented = startPositions[hit] - startPositions[hit].normalized * maxDent;
		parts[hit].localPosition = dented;
	}

	public void Restore () {
		for (int i = 0; i < parts.Length; i++)
			parts[i].localPosition = startPositions[i];
	}
}
