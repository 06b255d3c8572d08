/*
 * Creates the race result window as a child of the game menu object, and exposes its title, cash
 * and score texts and its four buttons as public fields. It adds no listeners and sets no text
 * itself. Destroying the component removes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinInfo : MonoBehaviour
{
	public Button bRaceExit;
	public Button bNext;
	public Button bSubmit;
	public Button bRestart;

	public Text title;
	public Text cash;
	public Text raceScore;
	public Text totalScore;

	private GameObject winInfo;

	void Awake()
	{

		winInfo = Instantiate(Resources.Load("Gui/WinInfo"), new Vector3(50,-70,0), Quaternion.identity) as GameObject;
		// Needs an active object named exactly GameMenu(Clone). GameObject.Find returns null
		// otherwise, and reading transform would then throw.
		winInfo.transform.SetParent(GameObject.Find("GameMenu(Clone)").transform, false);

		title=winInfo.transform.Find("Title").Find("TitleText").GetComponent<Text>();
		cash=winInfo.transform.Find("CashText").GetComponent<Text>();
		raceScore=winInfo.transform.Find("RaceScoreText").GetComponent<Text>();
		totalScore=winInfo.transform.Find("TotalScoreText").GetComponent<Text>();

		bRaceExit=winInfo.transform.Find("BRaceExit").GetComponent<Button>();
		bNext=winInfo.transform.Find("BNext").GetComponent<Button>();
		bSubmit=winInfo.transform.Find("BSubmit").GetComponent<Button>();
		bRestart=winInfo.transform.Find("BRestart").GetComponent<Button>();
	}

	void OnDestroy(){
		Destroy(winInfo);
	}
}
