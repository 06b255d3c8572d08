/*
 * Creates the score submission window under the object named "GameMenu(Clone)". It exposes the
 * window's score text, name field and OK button as public fields, and destroying the component
 * destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinSubmit : MonoBehaviour
{
	public Button bSubmitOk;
	public Text  submitScore;
	public InputField  submitName;

	private GameObject winSubmit;

	void Awake ()
	{

		winSubmit = Instantiate (Resources.Load ("Gui/WinSubmit"), new Vector3 (60f, -125f, 0f), Quaternion.identity)as GameObject;
		// The game menu must already exist under that exact name when this component wakes.
		winSubmit.transform.SetParent (GameObject.Find ("GameMenu(Clone)").transform, false);

		submitScore = winSubmit.transform.Find ("SubmitScoreText").GetComponent<Text> ();
		submitName = winSubmit.transform.Find ("SubmitNameText").GetComponent<InputField> ();
		bSubmitOk = winSubmit.transform.Find ("BSubmitOk").GetComponent<Button> ();
	}

	void OnDestroy ()
	{
		Destroy (winSubmit);
	}
}
