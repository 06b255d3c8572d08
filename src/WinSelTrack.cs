/*
 * Builds the track selection window and enables the first maxTrack thumbnails named "bPl…".
 * maxTrack is PlayerPrefs "track" clamped to 1..5. Picking a thumbnail or Next stores currentTrack
 * and moves on to MainMenuControl.SelCar. Back only removes this component, whose OnDestroy
 * destroys the window.
 */
using UnityEngine.UI;
using UnityEngine;

public class WinSelTrack : MonoBehaviour
{
	public Button bNext;
	public Button bBack;

	private Button[] thumbArray;
	private GameObject win;

	void Awake ()
	{
		win = Instantiate (Resources.Load ("Gui/WinSelTrack"), new Vector3 (0f, -19f, 0f), Quaternion.identity)as GameObject;
		win.transform.SetParent (gameObject.GetComponent<MainMenuControl> ().Content, false);

		bNext = win.transform.Find ("bNext").GetComponent<Button> ();
		bBack = win.transform.Find ("bBack").GetComponent<Button> ();
		bNext.onClick.AddListener (bNextCl);
		bBack.onClick.AddListener (delegate {
			SoundClick ();
			Destroy (gameObject.GetComponent<WinSelTrack> ());
		});
		setThumbState ();
	}

	void SoundClick ()
	{
		gameObject.GetComponent<MainMenuControl> ().gameApi.PlaySound ("Music/Click");
	}

	void bNextCl ()
	{
		// Passes on the unlocked-track value from "track", not the last chosen "currentTrack",
		// clamped to 1..5 as the thumbnails are.
		int currentTrack = Mathf.Clamp (PlayerPrefs.GetInt ("track"), 1, 5);
		SetCurentTrack (currentTrack);

		gameObject.GetComponent<MainMenuControl> ().SelCar ();
		SoundClick ();
		Destroy (gameObject.GetComponent<WinSelTrack> ());
	}

	void setThumbState ()
	{
		// A missing or zero value becomes 1 and a value of 7 becomes 5, so at least one track is
		// always selectable.
		int maxTrack = PlayerPrefs.GetInt ("track");

		if (maxTrack < 1)
			maxTrack = 1;

		if (maxTrack > 5)
			maxTrack = 5;

		// Only children whose names start with "bPl" are numbered, from 1 in hierarchy order, so
		// other children don't shift the track numbers.
		int count = 1;
		foreach (Transform t in win.transform)
			if (t.name.Substring (0, 3) == "bPl") {
				if (count <= maxTrack) {
					// Each delegate needs its own copy; capturing count instead would give every
					// button the final count.
					int curTrack = count;
					t.GetComponent<Button> ().interactable = true;
					t.GetComponent<Button> ().onClick.AddListener (delegate {
						SetCurentTrack (curTrack);
						SoundClick ();
						Destroy (gameObject.GetComponent<WinSelTrack> ());
						gameObject.GetComponent<MainMenuControl> ().SelCar ();
					});
				} else {
					t.GetComponent<Button> ().interactable = false;
				}
				count++;
			}
	}

	void SetCurentTrack (int track)
	{
		PlayerPrefs.SetInt ("currentTrack", track);
	}

	void OnDestroy ()
	{
		Destroy (win);
	}

	
}
