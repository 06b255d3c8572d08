/*
 * Spins and lifts its object each frame, then after destroyTime seconds removes this component,
 * whose OnDestroy destroys the whole object.
 */
using UnityEngine;

public class ScoreSpriteControl : MonoBehaviour {
	private float count;
	public float destroyTime=3.0f;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		count += Time.deltaTime;
		transform.Rotate(0,Time.deltaTime*50,0);
		transform.Translate(0,Time.deltaTime*2,0);
		
		if(count>=destroyTime){
			Destroy(this);
		}
		
	}
	
	void OnDestroy(){
		Destroy(gameObject);
	}

}
