/*
 * Turns a track number into a race setup: lap count, starting cars, waypoint path, and the
 * resource names for the minimap, dynamic objects and music. The constructor clamps the number to
 * 1–5 and fills every field from the private Get methods. Only GetPath touches the scene, by
 * finding an object by name. GetCarSet reads the chosen player car from PlayerPrefs. CarSet holds
 * one car's start data.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Utility;

public class LocationSet : UnityEngine.Object {

  /// <summary>
  /// Name made from the track number; for example, track 3 gives "DynamicP3".
  /// </summary>
  public string dynamic;
  public string miniMap;
  public string music;
  public int laps;

  public WaypointCircuit path;
  /// <summary>
  /// Index 0 is the player car and every later entry is an AI car.
  /// </summary>
  public CarSet[] carSet;

  /// <summary>
  /// Out-of-range input falls back to track 1 instead of throwing. For example, place 0 or place 6
  /// both build track 1, while place 5 is kept.
  /// </summary>
  public LocationSet (int place) {
        

    int curPlace;

    if (place > 0 && place < 6) {
      curPlace = place;
    } else {
      curPlace = 1;
    }   
       
    

    // The scene must hold an active object named "PathP" plus the number with a WaypointCircuit on
    // it. Otherwise Find returns null and this call throws before the other fields are set.
    path = GetPath (curPlace);
    laps = GetLapSet (curPlace);
    carSet = GetCarSet (curPlace);
    dynamic = GetDynamicSet (curPlace);
    miniMap = GetMiniMap (curPlace);
    music = GetMusicSet (curPlace);
  }



  /// <summary>
  /// For example, track 2 gives "MiniMap2".
  /// </summary>
  string GetMiniMap (int curPlace) {
    return "MiniMap" + curPlace;
  }

  string GetDynamicSet (int curPlace) {
    return "DynamicP" + curPlace;
  }


  WaypointCircuit GetPath (int curPlace) {
    return GameObject.Find ("PathP" + curPlace).GetComponent<WaypointCircuit> ();
  }

  /// <summary>
  /// Only track 5 gets a different music name, "Music3". Tracks 1–4 and the default all give
  /// "Music6". The constructor's clamp means the default branch is not reached from it.
  /// </summary>
  string GetMusicSet (int curPlace) {
    string curMusic = string.Empty;
        
    switch (curPlace) {
    case 1:
      curMusic = "Music6";
      break;
    case 2:
      curMusic = "Music6";
      break;
    case 3:
      curMusic = "Music6";
      break;
    case 4:
      curMusic = "Music6";
      break;
    case 5:
      curMusic = "Music3";
      break;
    default:
      curMusic = "Music6";
      break;
    }
    return curMusic;
  }


  /// <summary>
  /// For tracks 1–4 the lap count is the track number plus four, so track 3 gives 7 laps. Track 5
  /// runs a single lap. The default of 5 matches track 1.
  /// </summary>
  int GetLapSet (int curPlace) {
    int curLaps = 1;
        
    switch (curPlace) {
    case 1:
      curLaps = 5;
      break;
    case 2:
      curLaps = 6;
      break;
    case 3:
      curLaps = 7;
      break;
    case 4:
      curLaps = 8;
      break;
    case 5:
      curLaps = 1;
      break;
    default:
      curLaps = 5;
      break;
    }
    return curLaps;
  }


  /// <summary>
  /// The number of cars grows with the track: 4, 5, 6, 7 and 7 for tracks 1–5, so track 1–4 holds
  /// the track number plus three. Any other number returns an empty array, because curCar starts
  /// with length 0. The player's name comes from PlayerPrefs and is not checked against the AI
  /// names, so one CarName can appear twice; for example, "Raider" as player and as AI on track 1.
  /// </summary>
  CarSet[] GetCarSet (int curPlace) {
    CarSet[] curCar = new CarSet[0];
        
    switch (curPlace) {
    case 1:
      curCar = new CarSet[4];

      curCar [0] = new CarSet ();
      curCar [0].Tag = "Player";
      curCar [0].CarName = PlayerPrefs.GetString ("currentCar");
      curCar [0].CarPosition = new Vector3 (113.0f, 5.0f, -30f);
      curCar [0].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [1] = new CarSet ();
      curCar [1].Tag = "AI";
      curCar [1].CarName = "Forcer";
      curCar [1].CarPosition = new Vector3 (118.0f, 5.0f, -25.0f);
      curCar [1].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [2] = new CarSet ();
      curCar [2].Tag = "AI";
      curCar [2].CarName = "Raider";
      curCar [2].CarPosition = new Vector3 (118.0f, 5.0f, -30f);
      curCar [2].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [3] = new CarSet ();
      curCar [3].Tag = "AI";
      curCar [3].CarName = "Slash";
      curCar [3].CarPosition = new Vector3 (113.0f, 5.0f, -25.0f);
      curCar [3].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      break;
    case 2:
      curCar = new CarSet[5];

      curCar [0] = new CarSet ();
      curCar [0].Tag = "Player";
      curCar [0].CarName = PlayerPrefs.GetString ("currentCar");
      // On this track all cars start at the same height and turned 180 degrees about Y.
      curCar [0].CarPosition = new Vector3 (137f, 15.43f, 177f);
      curCar [0].CarRotation = new Vector3 (0.0f, 180f, 0.0f);

      curCar [1] = new CarSet ();
      curCar [1].Tag = "AI";
      curCar [1].CarName = "Raider";
      curCar [1].CarPosition = new Vector3 (140f, 15.43f, 171f);
      curCar [1].CarRotation = new Vector3 (0.0f, 180f, 0.0f);

      curCar [2] = new CarSet ();
      curCar [2].Tag = "AI";
      curCar [2].CarName = "Slash";
      curCar [2].CarPosition = new Vector3 (136f, 15.43f, 165f);
      curCar [2].CarRotation = new Vector3 (0.0f, 180f, 0.0f);

      curCar [3] = new CarSet ();
      curCar [3].Tag = "AI";
      curCar [3].CarName = "Thor";
      curCar [3].CarPosition = new Vector3 (140.0f, 15.43f, 165f);
      curCar [3].CarRotation = new Vector3 (0.0f, 180f, 0.0f);

      curCar [4] = new CarSet ();
      curCar [4].Tag = "AI";
      curCar [4].CarName = "Bullet";
      curCar [4].CarPosition = new Vector3 (135.0f, 15.43f, 171f);
      curCar [4].CarRotation = new Vector3 (0.0f, 180f, 0.0f);
      break;
    case 3:
      curCar = new CarSet[6];

      curCar [0] = new CarSet ();
      curCar [0].Tag = "Player";
      curCar [0].CarName = PlayerPrefs.GetString ("currentCar");
      curCar [0].CarPosition = new Vector3 (-204f, 26.14f, -19f);
      curCar [0].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [1] = new CarSet ();
      curCar [1].Tag = "AI";
      curCar [1].CarName = "Raider";
      curCar [1].CarPosition = new Vector3 (-204f, 26.14f, -8f);
      curCar [1].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [2] = new CarSet ();
      curCar [2].Tag = "AI";
      curCar [2].CarName = "Slash";
      curCar [2].CarPosition = new Vector3 (-199f, 26.14f, -8f);
      curCar [2].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [3] = new CarSet ();
      curCar [3].Tag = "AI";
      curCar [3].CarName = "Thor";
      curCar [3].CarPosition = new Vector3 (-204f, 26.14f, -14f);
      curCar [3].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [4] = new CarSet ();
      curCar [4].Tag = "AI";
      curCar [4].CarName = "Bullet";
      curCar [4].CarPosition = new Vector3 (-199f, 26.14f, -14f);
      curCar [4].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [5] = new CarSet ();
      curCar [5].Tag = "AI";
      curCar [5].CarName = "Forcer";
      curCar [5].CarPosition = new Vector3 (-199f, 26.14f, -19f);
      curCar [5].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      break;
    case 4:
      curCar = new CarSet[7];

      curCar [0] = new CarSet ();
      curCar [0].Tag = "Player";
      curCar [0].CarName = PlayerPrefs.GetString ("currentCar");
      curCar [0].CarPosition = new Vector3 (-131f, 36.56f, -181f);
      // On track 4 the cars have different Y rotations (-33 down to -12) as well as different
      // positions.
      curCar [0].CarRotation = new Vector3 (0.0f, -33.0f, 0.0f);

      curCar [1] = new CarSet ();
      curCar [1].Tag = "AI";
      curCar [1].CarName = "Raider";
      curCar [1].CarPosition = new Vector3 (-141f, 36.56f, -165f);
      curCar [1].CarRotation = new Vector3 (0.0f, -12.0f, 0.0f);

      curCar [2] = new CarSet ();
      curCar [2].Tag = "AI";
      curCar [2].CarName = "Slash";
      curCar [2].CarPosition = new Vector3 (-136f, 36.56f, -164f);
      curCar [2].CarRotation = new Vector3 (0.0f, -12.0f, 0.0f);

      curCar [3] = new CarSet ();
      curCar [3].Tag = "AI";
      curCar [3].CarName = "Thor";
      curCar [3].CarPosition = new Vector3 (-139f, 36.56f, -171f);
      curCar [3].CarRotation = new Vector3 (0.0f, -15.0f, 0.0f);

      curCar [4] = new CarSet ();
      curCar [4].Tag = "AI";
      curCar [4].CarName = "Bullet";
      curCar [4].CarPosition = new Vector3 (-135f, 36.56f, -170f);
      curCar [4].CarRotation = new Vector3 (0.0f, -15.0f, 0.0f);

      curCar [5] = new CarSet ();
      curCar [5].Tag = "AI";
      curCar [5].CarName = "Forcer";
      curCar [5].CarPosition = new Vector3 (-137f, 36.56f, -177f);
      curCar [5].CarRotation = new Vector3 (0.0f, -25.0f, 0.0f);

      curCar [6] = new CarSet ();
      curCar [6].Tag = "AI";
      curCar [6].CarName = "Menace";
      curCar [6].CarPosition = new Vector3 (-132.5f, 36.56f, -175.5f);
      curCar [6].CarRotation = new Vector3 (0.0f, -25.0f, 0.0f);

      break;
    case 5:
      curCar = new CarSet[7];

      curCar [0] = new CarSet ();
      curCar [0].Tag = "Player";
      curCar [0].CarName = PlayerPrefs.GetString ("currentCar");
      // On track 5 the player starts at height 37 and the AI cars at 50.5, and each AI car has its
      // own Y rotation.
      curCar [0].CarPosition = new Vector3 (0.0f, 37.0f, 0.0f);
      curCar [0].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [1] = new CarSet ();
      curCar [1].Tag = "AI";
      curCar [1].CarName = "Raider";
      curCar [1].CarPosition = new Vector3 (0.0f, 37.0f, -45.0f);
      curCar [1].CarRotation = new Vector3 (0.0f, 0.0f, 0.0f);

      curCar [2] = new CarSet ();
      curCar [2].Tag = "AI";
      curCar [2].CarName = "Slash";
      curCar [2].CarPosition = new Vector3 (63f, 50.50f, -82f);
      curCar [2].CarRotation = new Vector3 (0.0f, -42, 0.0f);

      curCar [3] = new CarSet ();
      curCar [3].Tag = "AI";
      curCar [3].CarName = "Thor";
      curCar [3].CarPosition = new Vector3 (98f, 50.50f, 32f);
      curCar [3].CarRotation = new Vector3 (0.0f, -106f, 0.0f);

      curCar [4] = new CarSet ();
      curCar [4].Tag = "AI";
      curCar [4].CarName = "Bullet";
      curCar [4].CarPosition = new Vector3 (0f, 50.50f, 104f);
      curCar [4].CarRotation = new Vector3 (0.0f, 180f, 0.0f);

      curCar [5] = new CarSet ();
      curCar [5].Tag = "AI";
      curCar [5].CarName = "Forcer";
      curCar [5].CarPosition = new Vector3 (-99f, 50.50f, 31f);
      curCar [5].CarRotation = new Vector3 (0.0f, 108, 0.0f);

      curCar [6] = new CarSet ();
      curCar [6].Tag = "AI";
      curCar [6].CarName = "Menace";
      curCar [6].CarPosition = new Vector3 (-62f, 50.50f, -84f);
      curCar [6].CarRotation = new Vector3 (0.0f, 39f, 0.0f);
      break;
    }
    return curCar;
  }

}

/// <summary>
/// Plain data for one starting car: tag, name, position, and rotation as a Vector3.
/// </summary>
public class CarSet {
  public string Tag;
  public string CarName;
  public Vector3 CarPosition;
  public Vector3 CarRotation;
}
