/*
 * Controls the flaming effect when the car moves with high speed
 * with particles and fire sound
 */
using UnityEngine;

/// <summary>
/// Once speed goes above thisMagnitude, emits flame and plays the jet sound for flameTime seconds,
/// then asks the parent Explosion to fire.
/// </summary>
public class JetFlame : MonoBehaviour {
  public ParticleEmitter flame; //The emitter of the fire to turn on

  private GameObject explosion;

  private AudioSource sound; //jet Sound
  private bool inAction; //flame is on

  public int flameTime = 15; //flaming time
  public float thisMagnitude = 5; //Speed, when the flame is turned on

  private float flameTimeCount = 0;

  // Use this for initialization
  void Start () {
    sound = GetComponentInChildren<AudioSource> ();
  }
	
  // Update is called once per frame
  void Update () {

    CheckMove ();
    WorkFlame ();
  }

  void WorkFlame () {
    if (inAction) {
      // Counts seconds; the flame keeps running even if the car slows down during that time.
      flameTimeCount += Time.deltaTime;

      if (flameTimeCount <= flameTime) {
        StartFlame ();
      } else {
        // Reset so a new burst can begin, but CheckMove runs first next frame, so at high speed
        // the burst restarts right away.
        inAction = false;
        flameTimeCount = 0;
        StopFlame ();
      }
    }
  }

  void OnCollisionEnter (Collision other) {
    if (other.transform.tag != "Terrain") {
    }
  }

  void StartFlame () {
    flame.emit = true;
      
    if (!sound.isPlaying) { sound.Play (); }
  }

  void StopFlame () {
    GetComponentInParent<Explosion> ().AddExplo ();
  }

  void CheckMove () {
    // Looks up the parent Rigidbody every frame; the object needs a Rigidbody above it or this
    // throws.
    var magnitude = GetComponentInParent<Rigidbody> ().velocity.magnitude;
    if (magnitude > thisMagnitude) {
      inAction = true;
    }
  }

}
