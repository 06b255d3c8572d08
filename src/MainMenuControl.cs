/*
 * MainMenuControl
 * 
 * This class manage a Main Menu of Game.
 * 
 */

#region Using Directives

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

#endregion

#region Class  MainMenuControl

/// <summary>
/// Main menu controller: sets up saved preferences, starts the menu music through a GameAPI it adds
/// itself, and answers the menu buttons by adding window components or opening links.
/// </summary>
public class MainMenuControl : MonoBehaviour {

  #region Member Variables

  public Transform Content;
  internal GameAPI gameApi;

  public string gameName = "Motor Destruction";

  #endregion


  #region Unity Functions

  /// <summary>
  /// Start is called just before any of the Update methods is called the first time.
  /// </summary>
  void Start () {
    // These keys are rewritten every time the menu starts, so the track, chosen car and score go
    // back to these values whenever the menu loads.
    PlayerPrefs.SetInt ("currentTrack", 1);
    PlayerPrefs.SetInt ("Raider", 1);
    PlayerPrefs.SetString ("currentCar", "Raider");
    PlayerPrefs.SetInt ("score", 0);


    // PlayerPrefs.GetInt returns 0 for a missing key, so this branch runs only on the first
    // launch. It turns music on by default; after that, the saved musicState is kept.
    if (PlayerPrefs.GetInt ("track") == 0) {
      PlayerPrefs.SetInt ("track", 1);
      PlayerPrefs.SetInt ("musicState", 1);
    }

    // The GameAPI is created here, so the button methods below depend on Start having run first.
    // PlaySoundGround only starts playback when musicState is above zero.
    gameApi = gameObject.AddComponent<GameAPI> ();
    gameApi.PlaySoundGround ("Music/Music5");


  }

  /// <summary>
  /// Raises the GUI event.
  /// </summary>
  void OnGUI () {
    Event e = Event.current;
    // OnGUI can run several times per frame; only key events carrying the character f or F toggle
    // fullscreen.
    if (e.isKey) {
      if (e.character == 'f' || e.character == 'F') {
        Screen.fullScreen = !Screen.fullScreen;
      }
    }

  }

  #endregion

  #region Button Functions

  /// <summary>
  /// Opens track selection first and then plays the click; SelTrack and SelCar on their own play no
  /// sound.
  /// </summary>
  public void PlayGame () {
    SelTrack ();
    gameApi.PlaySound ("Music/Click");
  }


  public void SelTrack () {
    // AddComponent adds a new instance on every call, so repeated clicks add more than one window
    // component.
    gameObject.AddComponent<WinSelTrack> ();
  }

  public void SelCar () {
    gameObject.AddComponent<WinSelCar> ();
  }

  public void HelpGame () {
    gameObject.AddComponent<WinHelp> ();
    gameApi.PlaySound ("Music/Click");
  }


  public void AboutGame () {
    gameObject.AddComponent<WinAbout> ();
    gameApi.PlaySound ("Music/Click");
  }

  public void ScoreGame () {
    gameObject.AddComponent<WinScore> ();
    gameApi.PlaySound ("Music/Click");
  }

  public void MoreGames () {
    gameApi.PlaySound ("Music/Click");
    gameApi.GoToHomeSite ();
  }

  public void goY8 () {
    gameApi.PlaySound ("Music/Click");
    gameApi.GoToSite ("www.y8.com/games/crazy_demolition");
  }

  public void QuitGame () {
    gameApi.PlaySound ("Music/Click");
    Application.Quit ();
  }

  #endregion
}

#endregion
