using UnityEngine;

public class DestroyTimer : MonoBehaviour {

    float timer = 0;
    // Default time = 1 sec if no data 
    public float destroyAfter = 1;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        timer += Time.deltaTime;

        // Removes the object once destroyAfter seconds have passed. Zero or a negative value
        // removes it on the first frame.
        if(destroyAfter <= timer)
        {
            Destroy(gameObject);
        }

    }

    void setTime(float dTime)
    {
        destroyAfter = dTime;
    }
}
