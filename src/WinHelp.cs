/*
 * Shows a help dialog under the menu content that alternates between a game description and a list
 * of controls. Awake builds the window from a prefab, wires the OK and Next buttons, and shows the
 * first page. Each Next click calls SetText. OK plays a click and destroys the component, and
 * OnDestroy then removes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinHelp : MonoBehaviour
{
	public Button bOk;
	public Button bNext;
	
	private GameObject win;
	private Text desk;
	/// <summary>
	/// Page for the next SetText call: 1 shows the description and 2 shows the instructions.
	/// </summary>
	private int textCount=1;
	
	void Awake()
	{
		
		win = Instantiate(Resources.Load("Gui/WinHelp"), new Vector3(0,-19,0), Quaternion.identity) as GameObject;
		win.transform.SetParent(gameObject.GetComponent<MainMenuControl>().Content, false);
		
		desk=win.transform.Find("Desk").GetComponent<Text>();
		
		bOk=win.transform.Find("bOk").GetComponent<Button>();
		
		bOk.onClick.AddListener(() => {
			SoundClick();
			Destroy(this);
		});
		
		bNext=win.transform.Find("bNext").GetComponent<Button>();
		
		bNext.onClick.AddListener(() => {
			SoundClick();
			SetText();
		});

		SetText();
	}

	void SetText(){
		string tAbout = "\n" +
			"	The game takes place on a huge virtual cargo hub and features " +
				"5 race tracks separated in circuit races. Drive the super fast cars " +
				"and beat the other ones to become the best driver out there. " +
				"Let your need for speed drive you to win!\n" +
			"	In Motor Destruction you get rewarded with in-game cash for nearly every action " +
				"you do in a race. You receive cash for crashing other cars, for driving best " +
				"laps and best race times as well as for winning the top ranks in a race. " +
				"Use that in-game cash to unlock cars.\n" +
			"\n	The last level in the game is a race with destruction. You need to smash " +
				"all the cars to win the game.";
		string tInstruction = "\n" +
			"Instructions:\n" +
			"\n" +
			"Arrow Keys = Drive\n" +
			"SPACE = Brake\n" +
			"C = Change view\n" +
			"R = Return to the track\n" +
			"X = Exit of the game\n" +
			"F = Full screen\n" +
			"ESC =  Exit of the full screen";


		// Each call shows the current page and stores the other one, so from 1 the pages go
		// description, instructions, description. Any other value shows the description.
		switch (textCount){
		case 1:
			desk.text=tAbout;
			textCount=2;
			break;
		case 2:
			desk.text=tInstruction;
			textCount=1;
			break;
		default:
			desk.text=tAbout;
			textCount=2;
			break;
		}
	}

	private void SoundClick(){
		gameObject.GetComponent<MainMenuControl>().gameApi.PlaySound("Music/Click");
	}
	
	void OnDestroy(){
		Destroy(win);
	}

}
