/*
 * Builds an about dialog from a prefab under the menu content when the component wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinAbout : MonoBehaviour
{
	public Button bOk;
	
	private GameObject win;
	
	void Awake()
	{
		
		win = Instantiate(Resources.Load("Gui/WinAbout"), new Vector3(0,-19,0), Quaternion.identity) as GameObject;
		win.transform.SetParent(gameObject.GetComponent<MainMenuControl>().Content, false);
		
		bOk=win.transform.Find("bOk").GetComponent<Button>();
		
		bOk.onClick.AddListener(() => {
			SoundClick();
			// Destroying only this component runs OnDestroy, which removes the instantiated
			// window.
			Destroy(this);
		});
		
	}
	
	
	private void SoundClick(){
		gameObject.GetComponent<MainMenuControl>().gameApi.PlaySound("Music/Click");
	}
	
	void OnDestroy(){
		Destroy(win);
	}

}
