/*
 * API class 
 * 
 * This class for manage a game process.
 * 
 */

#region Using Directives

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

#endregion

#region Class GameAPI

/// <summary>
/// Holds two audio sources: one looping background track whose playback follows the saved
/// "musicState", and one for one-shot sounds.
/// </summary>
public class GameAPI : MonoBehaviour
{

    #region Member Variables

    //variables section

    AudioSource audioSource;
    AudioSource audioSourceGround;

    string homeSite = "www.homesite.example";

    #endregion


    #region Standard Unity Functions

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // Added first so the background source is the first AudioSource on this object; both are
        // created here, so any method called before Awake finds them unset.
        audioSourceGround = gameObject.AddComponent<AudioSource>();
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Start is called just before any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// Functions Open site.
    /// </summary>
    /// <param name="siteName"> info site.</param>
    public void GoToSite(string siteName)
    {
        Application.OpenURL("http://" + siteName);
    }

    /// <summary>
    /// Functions Open home site.
    /// </summary>
    public void GoToHomeSite()
    {
        Application.OpenURL("http://" + homeSite);
    }

    /// <summary>
    /// Function Get Music State
    /// </summary>
    /// <returns>True if music is on.</returns>
    public bool GetMusicState()
    {
        // PlayerPrefs returns 0 for a missing key, so music counts as off until the key is first
        // written.
        int mi_state = PlayerPrefs.GetInt("musicState");

        // Any positive stored value means on; only 0 or a negative value means off.
        return mi_state > 0;
    }


    /// <summary>
    /// Function Set Music State
    /// </summary>
    /// <param name="state"> Music state</param>
    public void SetMusicState(bool state)
    {
        // The preference is saved even when no clip is loaded yet; a later PlaySoundGround reads
        // it and starts playback then.
        if (state == true)
        {
            PlayerPrefs.SetInt("musicState", 1);

            if (audioSourceGround.clip != null) { audioSourceGround.Play(); }
        }
        else
        {
            PlayerPrefs.SetInt("musicState", 0);

            if (audioSourceGround.clip != null) { audioSourceGround.Stop(); }
        }

    }

    /// <summary>
    /// FunctionPlaySoundGround
    /// </summary>
    /// <param name="fileName"> file mp3</param>
    public void PlaySoundGround(string fileName)
    {
        // The last path segment is compared with the loaded clip's name, so "Music/Music5" matches
        // a clip named "Music5" and the same track is not reloaded or restarted from the top.
        string[] pathNameFile = fileName.Split('/');

        if (audioSourceGround.clip != null)
        {
            // If Resources.Load finds nothing or the asset is not an AudioClip, the clip becomes
            // null and the next call loads again.
            if (pathNameFile[pathNameFile.Length - 1] != audioSourceGround.clip.name) { audioSourceGround.clip = Resources.Load(fileName) as AudioClip; }
        }
        else
        {
            audioSourceGround.clip = Resources.Load(fileName) as AudioClip;
        }

        audioSourceGround.loop = true; //True if ground music

        int mi_state = PlayerPrefs.GetInt("musicState");

        // Play only when music is enabled; the clip is still assigned when it is off, so
        // SetMusicState(true) can start it later.
        if (mi_state > 0) { audioSourceGround.Play(); }

    }


    /// <summary>
    /// Same clip swap as PlaySoundGround but with no loop setting and no playback, so a track can
    /// be loaded ahead of time.
    /// </summary>
    public void PreloadSoundGround(string fileName)
    {
        string[] pathNameFile = fileName.Split('/');
        if (audioSourceGround.clip != null)
        {
            if (pathNameFile[pathNameFile.Length - 1] != audioSourceGround.clip.name) { audioSourceGround.clip = Resources.Load(fileName) as AudioClip; }
        }
        else
        {
            audioSourceGround.clip = Resources.Load(fileName) as AudioClip;
        }
    }

    /// <summary>
    /// function Stop Sound Ground
    /// </summary>
    public void StopSoundGround()
    {
        if (audioSourceGround.clip != null)
        {
            audioSourceGround.Stop();
        }
    }

    /// <summary>
    /// Function Play Sound
    /// </summary>
    /// <param name="fileName"> file mp3</param>
    public void PlaySound(string fileName)
    {
        string[] pathNameFile = fileName.Split('/');
        if (audioSource.clip != null)
        {
            // A repeated sound keeps its loaded clip; Play then restarts it from the beginning.
            if (pathNameFile[pathNameFile.Length - 1] != audioSource.clip.name) { audioSource.clip = Resources.Load(fileName) as AudioClip; }
        }
        else
        {
            audioSource.clip = Resources.Load(fileName) as AudioClip;
        }

        audioSource.loop = false;

        // Sound effects ignore "musicState" and always play.
        audioSource.Play();

    }

    #endregion


}

#endregion
