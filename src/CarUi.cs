/*
 * Lets the player press R to put the car back on its path. Awake caches the
 * WaypointProgressTracker, setPath gives it a circuit, and OnGUI's key check calls Respawn, which
 * moves the car to the tracker's progress point and turns it to the tracker's target rotation.
 */
using UnityEngine;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

public class CarUi : MonoBehaviour {

    WaypointProgressTracker waypointProgressTracker;

    // Use this for initialization
    public void Awake () {
        waypointProgressTracker = GetComponent<WaypointProgressTracker>();
	}

    void Start()
    {
        
    }

    public void setPath(WaypointCircuit circuit)
    {
        waypointProgressTracker.circuit = circuit;
    }

    // Update is called once per frame
    void Update () {
		
	}

    void OnGUI()
    {
        // Get the event type.
        Event e = Event.current;
        if (e.isKey)
        {
            if (e.character == 'r' || e.character == 'R')
                Respawn();
        }
    }

    /// <summary>
    /// Position and rotation come from two different tracker transforms; the Rigidbody is not
    /// touched here.
    /// </summary>
    void Respawn()
    {
        transform.position = waypointProgressTracker.progressPoint.position;
        transform.rotation = waypointProgressTracker.target.rotation;
    }
}
