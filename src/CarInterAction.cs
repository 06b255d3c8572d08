using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;
using System.Collections.Generic;

/// <summary>
/// Handles per-car health, collision effects, ramming score, AI obstacle sensors, stall respawn and
/// bonuses. Needs CarController, WaypointProgressTracker and CarAudio on this object, and a
/// SceneControl object in the scene.
/// </summary>
public class CarInterAction : MonoBehaviour {

	public int life = 100; // Life for this car
	public GameObject explosion; // Prefab for boom
	/// <summary>
	/// AddBonus picks one slot by index and calls Show on it, so every slot needs a prefab with a
	/// Bonus component.
	/// </summary>
	public GameObject[] bonus = new GameObject[4]; // Bonuses that will awarded when the car is destroyed

	float respawnWait = 12; // in seconds
	float respawnCounter = 0;
    float reversCounter = 0;

    bool reversing = false;

	// Sounds for different materials
	public AudioSource carToTerrainSound;
	public AudioSource carToGroundSound;
	public AudioSource carToPlasticSound;
	public AudioSource carToWoodSound;
	public AudioSource carToMetalSound;
    public AudioSource carToCarSound;
    public AudioSource carToWater;

    // Sparks
    public GameObject spark;

    // Score
    public GameObject Score50;
    public GameObject Score100;
    public GameObject Score150;

    ParticleSystem smoke; // Fire from car damage

    int location = 1;

    /// <summary>
    /// Set false once by CheckLife. Bonus pickups and ramming damage ignore a car whose state is
    /// false.
    /// </summary>
    internal bool state = true;    // Car state; true - ready for ACTION, false - Destroied
    internal bool startRace = false;    // Race was started
    internal bool endRace = false;  // Race was end
    internal int cash = 0;

	internal CarAudio carAudio; // car audio manager script component.
	internal CarController carController; // car controller script.
	internal WaypointProgressTracker carTracker;

	void Awake()
	{
		// get the car controller
		carController = GetComponent<CarController>();
        carTracker = GetComponent<WaypointProgressTracker>();
        // get the audio controller
        carAudio = GetComponent<CarAudio>();

    }

    /// <summary>
    /// The smoke system is found by the child name "Smoke". Without one, smoke stays null and
    /// AddExplo skips it.
    /// </summary>
    void Start()
    {
        // Get smoke
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem sys in systems)
        {
            if (sys.name == "Smoke")
                smoke = sys;
        }
        // Check current scene
        location = GameObject.Find("SceneControl").GetComponent<SceneControl>().currentLocation;
    }

    void Update ()
    {
        // Life, stall and sensor checks run only between race start and race end. Outside that
        // window the car is held with braking and full handbrake.
        if(!endRace && startRace)
        {
            CheckLife(); // Check life for ACTION
            CheckStopping(); // Check car stopping for all AI
            Sensors();

        }
        else
        {
            // Car stoping
            carController.Move(0, 0, -1, 1);
        }

		// If car is under surface
		if (transform.position.y < -10)
			Respawn();
	}

	// Check car stopping
	void CheckStopping()
	{
		// Check car if it not a Player
		if (gameObject.tag == "Player")
			return;

        // Check velocity
        Rigidbody rbd = GetComponent<Rigidbody>();
        // Applies only to AI cars. Below 4 units per second for longer than respawnWait (12 s),
        // the car goes back to its tracker point. Any faster frame resets the count.
        if (rbd.velocity.magnitude < 4)
		{
			respawnCounter += Time.deltaTime;
            // Time for respawn?
			if (respawnCounter > respawnWait)
			{
				Respawn();
				respawnCounter = 0;
			}
		}
		else
		{
			respawnCounter = 0;
		}
	}

    // When two object was collide
	void OnCollisionEnter (Collision collision)
	{
        // Stays at the origin unless a car contact is seen, and score popups are spawned at this
        // point.
        Vector3 col = new Vector3(0,0,0);
		// if it not my car - this transform has CAR component
		if (collision.transform != transform && collision.contacts.Length != 0)
        {
            // Check collision with Platform2 - Destroy Enemy
            if (collision.gameObject.name == "Platform2" && location == 5 && gameObject.tag == "AI")
            {
                Respawn();
            }

            // Sounds and sparks run once per contact point. A collision with several contacts can
            // restart a sound and spawn several sparks.
            foreach (ContactPoint contact in collision.contacts)
			{
                // Handle collosion by tag
                switch (collision.gameObject.tag)
                {
                    case "Terrain":
                        // Sound
                        if(collision.relativeVelocity.magnitude > 5)
                            carToTerrainSound.Play();
                        // Spark FX
                        if (gameObject.tag == "Player" && collision.relativeVelocity.magnitude > 15)
                            Instantiate(spark, contact.point, Quaternion.identity);
                        break;
                    case "Ground":
                        // Sound
                        if (collision.relativeVelocity.magnitude > 5)
                            carToGroundSound.Play();
                        // Spark FX
                        if (gameObject.tag == "Player" && collision.relativeVelocity.magnitude > 15)
                            Instantiate(spark, contact.point, Quaternion.identity);
                        break;
                    case "Bonus":

                        break;
                    case "Plastic":
                        // Sound
                        if (collision.relativeVelocity.magnitude > 5)
                            carToPlasticSound.Play();
                        break;
                    case "Wood":
                        // Sound
                        if (collision.relativeVelocity.magnitude > 5)
                            carToWoodSound.Play();
                        break;
                    case "Metal":
                        // Sound
                        if (collision.relativeVelocity.magnitude > 5)
                            carToMetalSound.Play();
                        // Spark FX
                        if (gameObject.tag == "Player" && collision.relativeVelocity.magnitude > 15)
                            Instantiate(spark, contact.point, Quaternion.identity);
                        break;
                    case "Water":
                        // Water plays its sound at any impact speed.
                        carToWater.Play();
                        break;
                    case "AI":
                    case "Player":
                        // Sound
                        if (collision.relativeVelocity.magnitude > 5)
                            carToCarSound.Play();

                        // Keeps the last car contact point for the score popup below.
                        col = contact.point;

                        // Spark FX
                        if (gameObject.tag == "Player" && collision.relativeVelocity.magnitude > 15)
                            Instantiate(spark, contact.point, Quaternion.identity);
                        break;

                    default:
                        if(collision.relativeVelocity.magnitude > 5)
                            carToGroundSound.Play();
                        break;
                }
			}
		}

        // Damage calculation
        float damageFactor = 0.1f;
        // damageValue is 0.1 per unit of relative speed. A hit at 12 gives 1.2, which deals 6 to a
        // slower car and scores 100.
        if(collision.relativeVelocity.magnitude > 5) // Collision velocity less then 5 - not relevant
        {
            // Damage value depends from COLLISION VELOCITY
            float damageValue = damageFactor * collision.relativeVelocity.magnitude;
            // Collision already with OTHER Car?
            if (collision.gameObject.tag == "AI" || collision.gameObject.tag == "Player")
            {
                // The collided car must carry CarInterAction on the hit object itself. This local
                // state shadows the field. Only the faster car deals ramming damage, so the slower
                // one takes the hit.
                bool state = collision.gameObject.GetComponent<CarInterAction>().state;    // Get state of OTHER Car
                bool stateRace = collision.gameObject.GetComponent<CarInterAction>().endRace;    // Get state of OTHER Car

                // OTHER car is live and race is not end and velocity less then we
                if (collision.gameObject.GetComponent<Rigidbody>().velocity.magnitude < GetComponent<Rigidbody>().velocity.magnitude && state && !stateRace)
                {
                    // Send Damage to OTHER CAR
                    collision.gameObject.GetComponent<CarInterAction>().ApplyDamage(damageValue * 5);

                    // Display score only if it player and ACTION
                    if (!endRace && gameObject.tag == "Player" && collision.gameObject.tag == "AI")
                    {
                        // Show scores
                        if (damageValue > 0 && damageValue < 1)
                        {
                            // Relative speed above 5 always gives more than 0.5 here, so this tier
                            // covers 0.5 to 1.
                            Instantiate(Score50, col, Quaternion.identity);
                            cash += 50;
                        }
                        if (damageValue >= 1 && damageValue < 2)
                        {
                            Instantiate(Score100, col, Quaternion.identity);
                            cash += 100;
                        }
                        if (damageValue >= 2)
                        {
                            Instantiate(Score150, col, Quaternion.identity);
                            cash += 150;
                        }
                    }
                }
                    

            }
            // Track
            else if (collision.gameObject.tag != "Terrain"
                && collision.gameObject.tag != "Platform"
                && collision.gameObject.tag != "Bonus"
                && collision.gameObject.tag != "Plastic"
                && collision.gameObject.name != "Trap")
            {
                // Apply damage to this car
                ApplyDamage(damageValue);
            }
        }
	}

    public void ApplyDamage(float damage)
    {
        // Fractions are dropped, so a self hit at relative speed 8 (0.8) costs no life. Life never
        // goes below 0.
        life -= (int)damage;
        if (life < 0)
            life = 0;
    }

    void CheckLife()
	{
        // SetEndRace keeps Update from calling this again, so the explosion and bonuses are made
        // once per destruction.
        if (life <= 0)
        {
            life = 0;
            state = false;  // Car destroied
            SetEndRace(); // Race ended
            AddExplo();
            AddBonus();
            Debug.Log("Car Destroed!!!");
        }
	}

    /// <summary>
	/// Sensors
	/// </summary>
	void Sensors()
	{
        // Check car if it not a Player
        if (gameObject.tag == "Player")
            return;

        // Rays start 2.3 ahead of and 0.5 above the pivot, and the side rays start 1.0 to either
        // side. Forward rays are 5 long and the wall rays 3.
        float angle = 30.0f;
		float dist = 2.3f;
		float dist2 = 1.0f;
        float wallSensLength = 3.0f;
		float distCenter = 0.5f;
		float sensLength = 5.0f;
		float reverseDuration = 1.5f; // Dedide for reverse time
		float reversTime = 2.0f; // Dedide for reverse time
		float minerror = 1.0f; // dedide for minimal distanse
        float powerFactor = 1.0f; // added power for car

        // Counts non-terrain sensor hits. Any hit takes steering away from CarAIControl for this
        // frame.
        int sensorHits = 0;
        // For rotation on the midle
        float rotation = 0;

        // Get AI script
        CarAIControl aiMove = GetComponent<CarAIControl>();

		// Sensor definition
		Vector3 sensDef;

		// Sensor for units
		RaycastHit hit;

		// Left raycast direition
		Vector3 dirLeft = Quaternion.AngleAxis(angle, transform.up) * transform.forward;
		// Right raycast direition
		Vector3 dirRight = Quaternion.AngleAxis(-angle, transform.up) * transform.forward;

		// Front middle sensor
		sensDef = transform.position;
		sensDef += transform.forward * dist;
		sensDef += transform.up * distCenter; // Correct heigth

        // A blocked middle ray brakes at once, before the final Move below.
        if (Physics.Raycast(sensDef, transform.forward, out hit, sensLength))
        {
            if(hit.transform.tag != "Terrain")
            {
                sensorHits++;
                // Force break
                carController.Move(0, -powerFactor, -powerFactor, -powerFactor);
                Debug.DrawLine(sensDef, hit.point, Color.red);
            }

        }

        // Front right sensor
        sensDef += transform.right * dist2;
		// This origin is the middle origin shifted right. A hit lowers rotation by 1. Otherwise a
		// 30 degree ray lowers it by 0.5 if it hits.
		if (Physics.Raycast(sensDef, transform.forward, out hit, sensLength))
		{
			if(hit.transform.tag != "Terrain")
			{
				sensorHits++;
				rotation --;
				Debug.DrawLine(sensDef, hit.point, Color.white);
			}

		}
		else
		{
			if(Physics.Raycast(sensDef, dirLeft, out hit, sensLength) && hit.transform.tag != "Terrain")
			{
				rotation = rotation - 0.5f;
				sensorHits++;
				Debug.DrawLine(sensDef, hit.point, Color.white);
			}
		}

		// Front left sensor
		sensDef = transform.position;
		// The origin is rebuilt because sensDef was shifted right above. This is the mirror of the
		// right sensor.
		sensDef += transform.forward * dist;
		sensDef += transform.up * distCenter; // Correct heigth
		sensDef -= transform.right * dist2;

		if (Physics.Raycast(sensDef, transform.forward, out hit, sensLength))
		{
			if(hit.transform.tag != "Terrain")
			{
				sensorHits++;
				rotation ++;
				Debug.DrawLine(sensDef, hit.point, Color.white);
			}

		}
		else
		{
			if(Physics.Raycast(sensDef, dirRight, out hit, sensLength) && hit.transform.tag != "Terrain")
			{
				sensorHits++;
				rotation += 0.5f;
				Debug.DrawLine(sensDef, hit.point, Color.white);
			}
		}

		// Wallrider sensors
		sensDef = transform.position;
		sensDef += transform.up * distCenter; // Correct heigth

		// Side rays from the car centre push rotation by 0.5 away from each wall hit.
		if (Physics.Raycast(sensDef, transform.right, out hit, wallSensLength) && hit.transform.tag != "Terrain")
		{
			sensorHits++;
			rotation = rotation - 0.5f;
			Debug.DrawLine(sensDef, hit.point, Color.white);
		}
		if (Physics.Raycast(sensDef, -transform.right, out hit, wallSensLength) && hit.transform.tag != "Terrain")
		{
			sensorHits++;
			rotation = rotation + 0.5f;
			Debug.DrawLine(sensDef, hit.point, Color.white);
		}

		// Check for center
		sensDef = transform.position;
		sensDef += transform.forward * dist;
		sensDef += transform.up * distCenter; // Correct heigth
		// Runs only when the other sensors cancel out or saw nothing. The sign of the hit normal's
		// world x picks the turn direction.
		if (rotation == 0 && Physics.Raycast(sensDef, transform.forward, out hit, sensLength) && hit.transform.tag != "Terrain")
		{
			if(hit.normal.x < 0)
				rotation = -1;
			else
				rotation = 1;
			
			Debug.DrawLine(sensDef, hit.point, Color.white);
		}

        // If car not moving and reverse flag is false
        if (GetComponent<Rigidbody>().velocity.magnitude < 2.0f && !reversing)
        {
            // Staying below 2 units per second for reversTime (2 s) starts reversing.
            reversCounter += Time.deltaTime; // Delta time
                                             // Time to reverse car?
            if (reversCounter >= reversTime)
            {
                reversCounter = 0; // Reset time
                reversing = true; // Activate flag
            }
        }
        else if (reversing == false)
        {
            reversCounter = 0; // Reset time
        }

        // Reverse car
        if (reversing)
		{
			// While reversing, steering is mirrored. Reversing ends after reverseDuration (1.5 s) of
			// frames.
			rotation *= -1;
			reversCounter += Time.deltaTime; // Delta time
			if(reversCounter >= reverseDuration)
			{
				reversCounter = 0; // Reset time
				reversing = false; // Deactivate flag
			}
		}

		// Apply commands to CarControl
		if(sensorHits != 0)
		{
			// CarAIControl hands over while this frame's sensor commands drive the car.
			aiMove.handControl = true;
			if(reversing)
			{
				carController.Move(minerror * rotation, -powerFactor, -1, 0);
			}
			else
			{
				carController.Move(minerror * rotation, powerFactor, 1, 0);
			}
		}
		else
		{
			// No controls
			aiMove.handControl = false;
		}

	}

    // Add bonus
    void AddBonus()
    {
        // Random bonus
        int index = Random.Range(1, bonus.Length + 1) - 1;
        // Random.Range with ints excludes the max, so index runs from 0 to length - 1. The loop
        // makes index * 5 + 1 copies, so 1, 6, 11 or 16 for four slots.
        for (int i = 0; i <= index * 5; i++)
        {
            GameObject newBonus = Instantiate(bonus[index], new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z), Quaternion.identity) as GameObject;
            newBonus.GetComponent<Bonus>().Show();
        }
    }

	// Add Expolosion
	void AddExplo()
	{
		Instantiate(explosion, transform.position, Quaternion.identity);
        if (smoke)
        {
            smoke.enableEmission = true;
        }
    }

    public void SetStartRace()
    {
        startRace = true;
        carController.Move(0, 0, -100, -100);
    }

    public void SetEndRace()
    {
        endRace = true;
    }

    // Called when the car has picked up a bonus
    public void ApplayBonus(List <int> bonus)
    {
        // Bonuses are ignored after the race ends. Life is capped at 100, and reaching it also
        // restores the body through CarDamage.
        if (!endRace)
        {
            life += bonus[0]; // Add life
            cash += bonus[1]; // Add cash
            // Car restore
            if (life >= 100)
            {
                life = 100;
                // Restore car body
                RestoreCar();
            }
        }
    }

    public void RestoreCar()
    {
        gameObject.GetComponent<CarDamage>().Restore();
    }

    // Respawn rcar position
    public void Respawn()
    {
        // Places the car at the tracker's progress point, facing the target's rotation. Velocity
        // is left as it was.
        transform.position = carTracker.progressPoint.position;
        transform.rotation = carTracker.target.rotation;
    }

    public void SetLife(int data)
    {
        life = data;
    }

}
