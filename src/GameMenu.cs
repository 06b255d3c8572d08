/*
 * Builds the in-race menu from the prefab at Resources path "Gui/GameMenu" when the component
 * wakes, and keeps references to its dials, text fields and buttons for other code to use. The
 * instance lives only as long as this component, because it is destroyed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class GameMenu : MonoBehaviour {
  public GameObject menu;

  public GameObject speedPointer;
  public GameObject healthPointer;
  public GameObject miniMap;
  public GameObject trLight;
  public GameObject splashTrack;

  public Text speedText;
  public Text cashPointer;
  public Text lapPointer;
  public Text posPointer;

  public Button bExit;
  public Button bPause;
  public Button bRespawn;
  public Button bCam;
  public Button bMusic;
  public Button bSound;
  public Button bFullScreen;
  public Button bMoreGames;

  /// <summary>
  /// Every public field is reassigned here, so any values set in the Inspector are replaced at
  /// load.
  /// </summary>
  void Awake () {
    // The prefab is placed at the world origin with no rotation; the lookups below depend on this
    // instance existing first.
    menu = Instantiate (Resources.Load ("Gui/GameMenu"), new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
    // These four texts are searched by name across the whole scene with GameObject.Find, which
    // only sees active objects. The other references are found by relative path under the new menu
    // instance.
    speedText = GameObject.Find ("SpeedText").GetComponent<Text> ();
    cashPointer = GameObject.Find ("ScoreText").GetComponent<Text> ();
    lapPointer = GameObject.Find ("LapText").GetComponent<Text> ();
    posPointer = GameObject.Find ("PosText").GetComponent<Text> ();

    // Transform.Find walks nested names one level at a time. If any level is renamed in the
    // prefab, the chain returns null and the next call throws.
    speedPointer = menu.transform.Find ("SpeedDial").Find ("SpeedPoint").gameObject;
    healthPointer = menu.transform.Find ("HealthBarGround").Find ("HealthBarMask").Find ("HealthBar").gameObject;
    miniMap = menu.transform.Find ("MiniMap").gameObject;
    trLight = menu.transform.Find ("TrLight").gameObject;
    splashTrack = menu.transform.Find ("SplashTrack").gameObject;

    bExit = menu.transform.Find ("PanelButtons").Find ("BExit").GetComponent<Button> ();
    bPause = menu.transform.Find ("PanelButtons").Find ("BPause").GetComponent<Button> ();
    bRespawn = menu.transform.Find ("PanelButtons").Find ("BRespawn").GetComponent<Button> ();
    bCam = menu.transform.Find ("PanelButtons").Find ("BCam").GetComponent<Button> ();
    bMusic = menu.transform.Find ("PanelButtons").Find ("BMusic").GetComponent<Button> ();
    bSound = menu.transform.Find ("PanelButtons").Find ("BSound").GetComponent<Button> ();
    bFullScreen = menu.transform.Find ("PanelButtons").Find ("BFullScreen").GetComponent<Button> ();
    bMoreGames = menu.transform.Find ("PanelButtons").Find ("BMoreGames").GetComponent<Button> ();

  }

  /// <summary>
  /// Destroying the instantiated menu here removes the UI together with the component that created
  /// it.
  /// </summary>
  void OnDestroy () {
    Destroy (menu);
  }
}
