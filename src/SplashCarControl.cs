/*
 * Runs a splash screen driven by animation events. PlaySound picks an audio clip and switches the
 * main camera's MotionBlur by the event's integer code. OnGUI toggles fullscreen on F and sends
 * any left click to GameAPI.GoToHomeSite, and StartGame loads the MainMenu scene. Start must run
 * before any animation event, because it creates the AudioSource and looks up the blur.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class SplashCarControl : MonoBehaviour
{

	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;

	private AudioSource aSource;
	private MotionBlur blur;
	private GameAPI gameApi;
	
	// Use this for initialization
	void Start ()
	{
		aSource = gameObject.AddComponent<AudioSource> ();
		blur = Camera.main.GetComponent<MotionBlur> ();
		gameApi = gameObject.AddComponent<GameAPI> ();

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnGUI ()
	{
		Event e = Event.current;

		if (e.isKey) {
			if (e.character == 'f' || e.character == 'F') {
				Screen.fullScreen = !Screen.fullScreen;
			}
		}

		// A left press anywhere on the screen triggers the home-site call.
		if (e.isMouse && e.type == EventType.MouseDown && e.button == 0) {
			gameApi.GoToHomeSite ();
		}
	}
	//animation caller
	public void PlaySound (AnimationEvent e)
	{
		// Codes 1 to 3 play sound1 to sound3. Codes 1 and 4 turn blur on at 0.5 and 0.8. Codes 2
		// and 5 turn it off. Any other value does nothing.
		switch (e.intParameter) {
		case 1:
			aSource.clip = sound1;
			aSource.Play ();
			blur.blurAmount = 0.5f;
			blur.enabled = true;
			break;
		case 2:
			aSource.clip = sound2;
			aSource.Play ();
			blur.enabled = false;
			break;
		case 3:
			aSource.clip = sound3;
			aSource.Play ();
			break;
		case 4:
			blur.blurAmount = 0.8f;
			blur.enabled = true;
			break;
		case 5:
			blur.enabled = false;
			break;
		}
	}

	public void StartGame ()
	{
		Application.LoadLevel ("MainMenu");
	}
}
