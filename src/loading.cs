/*
 * Shows a loading screen while scene build index 1 loads in the background, and resets the saved
 * game to new-game values. Start zeros the bar, begins the async load, starts the progress
 * coroutine and then writes PlayerPrefs. The coroutine advances the bar and percentage on a fixed
 * timer, not from the load's real progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic; //List
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour {

	private AsyncOperation ao;
	public GameObject loadingBG;
	public GameObject loadingbar;
	public GameObject loadingtext;
	public GameObject loadingIndicator;
	private Scene curr;
	private Scene exxt;

	/// <summary>
	/// Each tick adds this to fillAmount; pcentIncrement ticks from 1 through 100, so 100 ticks ×
	/// 0.01 fill the bar exactly, in about 30 seconds at 0.3 s per tick.
	/// </summary>
	public float fillIncrement = 0.01f;
	public float pcentIncrement = 1f;

	// Use this for initialization
	void Start () {
		loadingbar.GetComponent<Image>().fillAmount = 0f;
		ao = SceneManager.LoadSceneAsync (1);
		StartCoroutine (LoadLevelwithRealProgress ());
		newgame ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator LoadLevelwithRealProgress()
	{
		// Both branches do the same step; the bar keeps advancing whether or not the scene has
		// finished loading, and stops once pcentIncrement passes 100.
		if(!ao.isDone && pcentIncrement<=100)
		{
			//Log Real progress
			loadingbar.GetComponent<Image>().fillAmount += fillIncrement;
			loadingIndicator.GetComponent<Text>().text = string.Empty + pcentIncrement + "%";
			pcentIncrement+=1;
		}
		else if(ao.isDone && pcentIncrement<=100)
		{
			//Log Fake progress
			loadingbar.GetComponent<Image>().fillAmount += fillIncrement;
			loadingIndicator.GetComponent<Text>().text = string.Empty + pcentIncrement + "%";
			pcentIncrement+=1;
		}
		yield return new WaitForSeconds(0.3f);
		// Each run starts a new copy of itself after the wait instead of looping, so ticks keep
		// firing every 0.3 s even after the count passes 100.
		StartCoroutine(LoadLevelwithRealProgress());
	}

	public void newgame()
	{
		// Everything is deleted first, so each GetInt below finds no key and returns 0; M4Bullets,
		// for example, ends at 0 + 30 = 30.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt ("Cash", 1000);
		PlayerPrefs.SetInt ("NextTask", 0);
		PlayerPrefs.SetInt ("ShirtsTaken", 1);
		PlayerPrefs.SetInt ("HomeOwned", 0);
		PlayerPrefs.SetInt ("Burger", 10);
		PlayerPrefs.SetInt ("Water", 10);
		PlayerPrefs.SetInt ("M4Bought", 1);
		PlayerPrefs.SetInt ("M4Bullets", PlayerPrefs.GetInt ("M4Bullets", 0) + 30);
		PlayerPrefs.SetInt ("Ak47Bought", 1);
		PlayerPrefs.SetInt ("Ak47Bullets", PlayerPrefs.GetInt ("Ak47Bullets", 0) + 30);
		PlayerPrefs.SetInt ("PistolBought", 1);
		PlayerPrefs.SetInt ("PistolBullets", PlayerPrefs.GetInt ("PistolBullets", 0) + 15);
		PlayerPrefs.SetInt ("RpgBought", 1);
		PlayerPrefs.SetInt ("RpgBullets", PlayerPrefs.GetInt ("RpgBullets", 0) + 20);
	}

}
