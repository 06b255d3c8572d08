using UnityEngine;
using System.Collections.Generic;

public class Bonus : MonoBehaviour {

    public int life = 0;
    public int cost = 0;
    public AudioSource sound;
    bool bonusAdded = false;

    // Use this for initialization
    void Start () {
        // Make Bonus more stable
        GetComponent<Rigidbody>().centerOfMass = new Vector3(0, -0.5f, 0);
    }
	
	// Update is called once per frame
	void Update () {

    }

    private void SetLife(int data)
    {
        life = data;
    }

    private void SetCost(int data)
    {
        cost = data;
    }

    /// <summary>
    /// Spins the pickup and launches it upward with a random sideways push on x and z.
    /// </summary>
    public void Show()
    {
        // Roll!!! Roll!!! Roll!!!
        GetComponent<Rigidbody>().AddTorque(0, 500, 0);
        // And fly!!!
        GetComponent<Rigidbody>().AddForce(Random.Range(100, 200), 400, Random.Range(100, 200));
    }

    /// <summary>
    /// This runs on every physics step while a car overlaps. bonusAdded stops a second award before
    /// Destroy takes effect at the end of the frame.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        // Ger Car origin
        Transform hitTransform = other.transform.root;
        // Is it a Player or AI ?
        string tag = hitTransform.tag;
        if (tag == "Player" || tag == "AI")
        {
            bool inAction = hitTransform.GetComponent<CarInterAction>().state;
            // Car is live ?
            if (inAction && !bonusAdded)
            {
                // Create Bonus list
                List <int> param = new List<int>(2);
                // The order matters because ApplayBonus reads index 0 as life and index 1 as cash.
                param.Add(life);
                param.Add(cost);
                // Send message to Car
                hitTransform.GetComponent<CarInterAction>().ApplayBonus(param);
                // Play sound for this ACTION
                Instantiate(sound, transform.position, Quaternion.identity);
                // delete this bonus
                Destroy(gameObject);
                bonusAdded = true;
            }
        }
    }

    
}
