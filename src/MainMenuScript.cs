/*
 * Runs the main menu: the load button is enabled only when the saved NextTask is above 0, and
 * settings swaps between two panels. Load and new game start an async load of scene 1 while a
 * coroutine steps a loading bar, and newGame also rewrites the saved starting values. Share builds
 * an Android send intent through the Java bridge, and the store methods open pages keyed by the
 * app's bundle identifier or company name. Every button plays the click sound from this object's
 * AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour {
    public GameObject loadbutton;

    public GameObject SettingsPanel;
    public GameObject MenuPanel;
    AudioSource Source;

    //Loading Components
    public GameObject loadingbar;
    public GameObject loadingIndicator;
    public GameObject BGPanel;
    /// <summary>
    /// Amount added to the bar's fill per step; e.g. 0.01 fills an empty bar in 100 steps.
    /// </summary>
    public float fillIncrement;
    /// <summary>
    /// Serves as both the displayed percent and the step counter: it is shown, then raised by 1,
    /// and steps stop once it equals 100.
    /// </summary>
    public float pcentIncrement;

    /// <summary>
    /// Handle of the scene load; the progress coroutine polls its isDone.
    /// </summary>
    AsyncOperation ao;

    // Use this for initialization
    void Start () {
        Source = GetComponent<AudioSource>();
		// GetInt gives 0 when no key is saved, so a fresh install shows the load button disabled.
		if(PlayerPrefs.GetInt("NextTask") > 0)
        {
            

            loadbutton.GetComponent<Button>().interactable = true;
        }
        else
        {
            loadbutton.GetComponent<Button>().interactable = false;
        }
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void loadGame()
    {
        Source.Play();
        BGPanel.SetActive(true);
        loadingbar.GetComponent<Image>().fillAmount = 0;
        // The coroutine reads ao, so the load must be started before it.
        ao = SceneManager.LoadSceneAsync(1);
        StartCoroutine(LoadLevelwithRealProgress());
    }

    public void newGame()
    {
        BGPanel.SetActive(true);
        Source.Play();
        loadingbar.GetComponent<Image>().fillAmount = 0;
        ao = SceneManager.LoadSceneAsync(1);
        StartCoroutine(LoadLevelwithRealProgress());
        // The reset runs in this same call, after the load request has been made.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Cash", 100);

        PlayerPrefs.SetInt("NextTask", 0);
        PlayerPrefs.SetInt("ShirtsTaken", 3);
        PlayerPrefs.SetInt("HomeOwned", 0);
        PlayerPrefs.SetInt("Burger", 5);
        PlayerPrefs.SetInt("Water", 8);
        PlayerPrefs.SetInt("Bandages", 3);
    }

    public void QuitGame()
    {
        AdsCaller.showInterstitial = true;
        Source.Play();
        // Quits through quitdelay after 2 s of scaled time.
        Invoke("quitdelay", 2f);
    }

    void quitdelay()
    {
        Application.Quit();
    }

    public void settings()
    {
        Source.Play();
        MenuPanel.SetActive(false);
        SettingsPanel.SetActive(true);
    }

    public void BackButton()
    {
        Source.Play();
        MenuPanel.SetActive(true);
        SettingsPanel.SetActive(false);
    }

    IEnumerator LoadLevelwithRealProgress()
    {
       
        // Each pass waits for the end of the frame, so the bar advances at most one step per
        // frame.
        yield return new WaitForEndOfFrame();
       
      // While loading, each step adds fillIncrement and shows the percent before raising it; e.g.
      // starting at 0 the text reads 0%, then 1%, and so on.
      if(!ao.isDone && pcentIncrement != 100)
        {
            loadingbar.GetComponent<Image>().fillAmount += fillIncrement;
            loadingIndicator.GetComponent<Text>().text = "" + pcentIncrement + "%";
            pcentIncrement = pcentIncrement + 1;
        }
      else if( ao.isDone && pcentIncrement != 100)
        {
            // Once the load reports done the background panel is hidden, but the count keeps
            // stepping until it reaches 100.
            BGPanel.SetActive(false);
            loadingbar.GetComponent<Image>().fillAmount += fillIncrement;
            loadingIndicator.GetComponent<Text>().text = "" + pcentIncrement + "%";
            pcentIncrement = pcentIncrement + 1;
        }

        // The coroutine restarts itself rather than looping, so a new instance begins after each
        // step, even after pcentIncrement reaches 100.
        StartCoroutine(LoadLevelwithRealProgress());
    }

    public void share()
    {
        Source.Play();
        //Title that will appear on dialog box if user wants to share via messages.
        string mesgtitle = "Share App";
        //Full message that will be send to the user.
        string mesgbody = "https://play.google.com/store/apps/details?id="+ Application.bundleIdentifier ;
        // Builds an ACTION_SEND intent with a text/plain subject and body, wraps it in a chooser
        // titled Share Via and starts it from the current Unity activity; these Java bridge calls
        // only work on Android.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), mesgtitle);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), mesgbody);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }

    public void MoreGames()
    {
        AdsCaller.showInterstitial = true;
        Source.Play();
        // The publisher search uses Application.companyName as the publisher id.
        var id = Application.companyName;
        Application.OpenURL("market://search?q=pub:" + id);
    }
    public void RateUs()
    {
        Source.Play();
        // The store page is keyed by the bundle identifier.
        var id = Application.bundleIdentifier;
        Application.OpenURL("market://details?id=" + id);
    }
}
