/*
 * Builds the car selection window from the Gui/WinSelCar prefab under MainMenuControl's Content
 * and wires its buttons. A car thumbnail is enabled when PlayerPrefs holds 1 under its car name.
 * Otherwise its buy button is offered when cash covers the price. Choosing a car stores currentCar
 * and removes this component, whose OnDestroy removes the window; it then either loads World or
 * hands back to SelCar. MainMenuControl must be on the same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class WinSelCar : MonoBehaviour
{
	public Button bNext;
	public Button bBack;

	private GameObject win;

	// Use this for initialization
	void Awake ()
	{
		win = Instantiate (Resources.Load ("Gui/WinSelCar"), new Vector3 (0f, -19f, 0f), Quaternion.identity)as GameObject;
		win.transform.SetParent (gameObject.GetComponent<MainMenuControl> ().Content, false);

		bNext = win.transform.Find ("bNext").GetComponent<Button> ();
		bBack = win.transform.Find ("bBack").GetComponent<Button> ();
		bNext.onClick.AddListener (bNextCl);
		bBack.onClick.AddListener (bBackCl);

		setThumbState ();
	}

	void SoundClick ()
	{
		gameObject.GetComponent<MainMenuControl> ().gameApi.PlaySound ("Music/Click");
	}

	public void setThumbState ()
	{
		foreach (Transform t in win.transform) {
			// Every child of the window needs a name of at least three characters, or Substring
			// throws.
			if (t.name.Substring (0, 3) == "car") {
				// The rest of the name is the ownership key, so "carRed" gives "Red".
				string carName = t.name.Substring (3, t.name.Length - 3);
				if (PlayerPrefs.GetInt (carName) == 1) {
					t.GetComponent<Button> ().interactable = true;
					Button bBuy = t.GetComponent<Button> ().gameObject.transform.Find ("bBuy").GetComponent<Button> ();
					// Owned cars lose their buy button and act as a direct pick.
					Destroy (bBuy.gameObject);
					t.GetComponent<Button> ().onClick.AddListener (delegate {
						SetCurentCar (carName);
						SoundClick ();

						Destroy (gameObject.GetComponent<WinSelCar> ());
						AddSplash ();
						Application.LoadLevel ("World");
					});
				} else {
					t.GetComponent<Button> ().interactable = false;
					Button bBuy = t.GetComponent<Button> ().gameObject.transform.Find ("bBuy").GetComponent<Button> ();
					string splitS = bBuy.gameObject.transform.Find ("Price").GetComponent<Text> ().text;
					// The last character of the price text is dropped before parsing, so "1500$"
					// gives 1500. Text that is not a number followed by one character throws.
					int cPrice = Int32.Parse (splitS.Substring (0, splitS.Length - 1));

					// Cash is read once here and captured by the purchase delegate, which
					// subtracts the price from this value.
					int cash = PlayerPrefs.GetInt ("cash");
					if (cash >= cPrice) {
						bBuy.interactable = true;
						bBuy.onClick.AddListener (delegate {
							PlayerPrefs.SetInt ("cash", cash - cPrice);
							PlayerPrefs.SetInt (carName, 1);
							SetCurentCar (carName);
							SoundClick ();

							Destroy (gameObject.GetComponent<WinSelCar> ());
							// After a purchase, control goes back to MainMenuControl.SelCar
							// instead of loading World.
							gameObject.GetComponent<MainMenuControl> ().SelCar ();
						});
					} else {
						bBuy.interactable = false;
					}


				}
			}
		}
		Text desk = win.transform.Find ("Desk").GetComponent<Text> ();
		desk.text = "Cash available: " + PlayerPrefs.GetInt ("cash").ToString () + "$";


	}

	void AddSplash ()
	{
		GameObject splash = Instantiate (Resources.Load ("Gui/SplashLoading"))as GameObject;
		splash.transform.SetParent (gameObject.GetComponent<MainMenuControl> ().Content, false);
	}

	void bBackCl ()
	{
		gameObject.GetComponent<MainMenuControl> ().SelTrack ();
		SoundClick ();
		Destroy (gameObject.GetComponent<WinSelCar> ());
	}

	void bNextCl ()
	{
		// Next keeps whatever car was stored last.
		string playerHasCar = PlayerPrefs.GetString ("currentCar");
		SetCurentCar (playerHasCar);

		Destroy (gameObject.GetComponent<WinSelCar> ());
		SoundClick ();
		AddSplash ();
		Application.LoadLevel ("World");
	}

	void SetCurentCar (string car)
	{
		PlayerPrefs.SetString ("currentCar", car);
	}

	void OnDestroy ()
	{
		Destroy (win);
	}

}
