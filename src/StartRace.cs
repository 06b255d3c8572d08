/*
 * Forwards its two public calls to the SceneControl component found by object name at Start.
 */
using UnityEngine;

public class StartRace : MonoBehaviour {
	private SceneControl sControl;

	// Use this for initialization
	void Start () {
		sControl=GameObject.Find("SceneControl").GetComponent<SceneControl>();
	}
	
	public void SetStart() {
		sControl.StartRace();
	}

	public void SetStartSignal(){
		sControl.StartSignal();
	}

}
