/*
 * Shows a high-score dialog under the menu content and fills it from a web scoreboard. Awake
 * builds the window and wires the buttons. It then posts the game name with a read request and
 * starts WaitForRequest, which passes the reply to printScores on success. All Scores opens the
 * scoreboard's HTML page. Both buttons destroy the component, whose OnDestroy removes the window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WinScore : MonoBehaviour
{
	public Button bOk;
	public Button bAllScores;

	private GameObject win;
	private string gameName;
	private Text tPlayerName;
	private Text tPlayerScore;

	void Awake()
	{

		win = Instantiate(Resources.Load("Gui/WinScore"), new Vector3(0,-19,0), Quaternion.identity) as GameObject;
		win.transform.SetParent(gameObject.GetComponent<MainMenuControl>().Content, false);

		bOk=win.transform.Find("bOk").GetComponent<Button>();

		bOk.onClick.AddListener(() => {
			SoundClick();
			Destroy(this);
		});

		bAllScores=win.transform.Find("bAllScores").GetComponent<Button>();

		bAllScores.onClick.AddListener(GetAllScores);

		tPlayerName=win.transform.Find("PlayerName").GetComponent<Text>();
		tPlayerScore=win.transform.Find("PlayerScore").GetComponent<Text>();

		gameName=gameObject.GetComponent<MainMenuControl>().gameName;

		string url = "http://scoreboard.example/hiscores.php";
		WWWForm form = new WWWForm();
		form.AddField("sendGame", gameName);
		form.AddField("myState", "read");
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www));
		
	}

	/// <summary>
	/// Yields until the request completes. On error it only prints to the console, and the text
	/// fields are left unchanged.
	/// </summary>
	IEnumerator WaitForRequest(WWW request){
		yield return request;
		if (request.error == null){
			printScores(request.text);
		}else{
			print ("Error connection! "+request.error);
		}
	}

	/// <summary>
	/// Reads at most the first ten lines and skips any line without " ... ". For example, "Ann ...
	/// 120" adds Ann to the name column and 120 to the score column.
	/// </summary>
	void printScores(string rData){

		string pName = string.Empty;
		string pScore = string.Empty;

		string[] scoreString = rData.Split('\n');
		string[] nameScore;
		
		int arLength=scoreString.Length;
		if (arLength>10)arLength=10;

		for (int i = 0; i < arLength; i++) {
			nameScore= scoreString[i].Split(new string [] { " ... " },System.StringSplitOptions.None);
			if (nameScore.Length>1){
				pName=pName+nameScore[0]+'\n';
				pScore=pScore+nameScore[1]+'\n';
			}
		}

		tPlayerName.text=pName;
		tPlayerScore.text=pScore;
	}

	void GetAllScores(){
		gameObject.GetComponent<MainMenuControl>().gameApi.GoToSite("scoreboard.example/hiscores.php?sendGame="+gameName+"&myState=readHtml");
		SoundClick();
		Destroy (this);
	}

	private void SoundClick(){
		gameObject.GetComponent<MainMenuControl>().gameApi.PlaySound("Music/Click");
	}
	
	void OnDestroy(){
		Destroy(win);
	}
}
