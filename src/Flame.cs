/*
 * Runs a flame effect made of particle emission, an audio source and a light. Once the Rigidbody's
 * speed exceeds thisMagnitude, the flame burns for flameTime seconds and then shuts off. Setting
 * active starts it on every frame.
 */
using UnityEngine;

public class Flame : MonoBehaviour {

	public int flameTime = 30;
	public Light light;
	public bool active = false;


	public float thisMagnitude = 5; // Minimal vel. magnitude for active hit
	float flameTimeCount = 0;
	bool inAction = false;
	ParticleSystem[] systems;
	AudioSource sound;


	// Use this for initialization
	void Start () {
		systems = GetComponentsInChildren<ParticleSystem>();
		sound = GetComponentInChildren<AudioSource>();
		// Start fills systems and sound before StopFlame uses them, so the flame begins switched
		// off.
		StopFlame();
	}
	
	// Update is called once per frame
	void Update () {
		CheckMove();
		WorkFlame();
	}

	void StopFlame()
	{
		foreach (ParticleSystem sys in systems)
		{
			sys.enableEmission = false;
		}
		if(sound.isPlaying)
			sound.Stop();
		
		light.enabled = false;
		
	}

	void StartFlame()
	{
		foreach (ParticleSystem sys in systems)
		{
			sys.enableEmission = true;
		}
		if(!sound.isPlaying)
			sound.Play();

		light.enabled = true;
	}

	void CheckMove()
	{
		if(!active)
		{
			float mag = GetComponent<Rigidbody>().velocity.magnitude;
			if(mag > thisMagnitude){
				inAction = true;
			}
		}
		else
		{
			StartFlame();
		}
	}

	void WorkFlame()
	{
		if(inAction){
			flameTimeCount += Time.deltaTime;
			// With flameTime 30, the flame stays lit until the count passes 30 s. Because
			// CheckMove sets inAction again, a body that is still fast restarts the flame one
			// frame after it stops.
			if(flameTimeCount <= flameTime)
			{
				// Add effect
				StartFlame();
			}
			else
			{
				inAction = false;
				flameTimeCount = 0;
				StopFlame();
			}
		}
	}
}
