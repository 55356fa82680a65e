/*
 * Drives the in-game menu states by switching Time.timeScale, AudioListener.volume and panel
 * visibility. Update watches the static isover flag and calls GameOver, which freezes time, mutes
 * audio and clears the flag. Pause and game over set AdsCaller flags, while the menu, load and
 * new-game methods restore time and volume before loading a scene; newGame first resets the saved
 * progress keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainGameManager : MonoBehaviour {
    public GameObject PauseMenu;
    public GameObject PauseButton;
    public GameObject gameover;
    /// <summary>
    /// Static; a true value is handled on the next Update, and GameOver sets it back so the
    /// handling runs once per request.
    /// </summary>
    public static bool isover;
    AudioSource Source;
	// Use this for initialization
	void Start () {
        isover = false;
        // Button clicks play through the main camera's AudioSource, found by tag.
        Source = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        PauseMenu.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(isover)
        {
            GameOver();
        }
        

	}

    public void GameOver()
    {
        // Freezing time stops all scaled timing while the game-over panel shows.
        Time.timeScale = 0;
        AudioListener.volume = 0;
        gameover.SetActive(true);
        isover = false;
        AdsCaller.showVideo = true;
    }

    public void Pause()
    {
        Source.Play();
        Time.timeScale = 0;
        PauseMenu.SetActive(true);
        PauseButton.SetActive(false);
        AudioListener.volume = 0f;
        AdsCaller.showInterstitial = true;

    }
    public void Resume()
    {
        Source.Play();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        PauseMenu.SetActive(false);
        PauseButton.SetActive(true);
    }

    public void MainMenu()
    {
        Source.Play();
        AudioListener.volume = 1;
        // Time and volume are restored before loading, since both are global settings that carry
        // over into the next scene.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void loadGame()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Source.Play();
        SceneManager.LoadScene(1);
    }

    public void newGame()
    {
        Source.Play();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        // DeleteAll wipes every saved key before the starting values, e.g. Cash 100 and NextTask
        // 0, are written.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Cash", 100);

        PlayerPrefs.SetInt("NextTask", 0);
        PlayerPrefs.SetInt("ShirtsTaken", 3);
        PlayerPrefs.SetInt("HomeOwned", 0);
        PlayerPrefs.SetInt("Burger", 5);
        PlayerPrefs.SetInt("Water", 8);
        PlayerPrefs.SetInt("Bandages", 3);

        TasksManager.fromdead = false;
        SceneManager.LoadScene(1);
    }

   public void QuitGame()
    {
        AdsCaller.showInterstitial = true;
        Source.Play();
        // Invoke runs on scaled time, so time runs again for the delay to elapse.
        Time.timeScale = 1;
        Invoke("quitdelay", 2f);
    }

    void quitdelay()
    {
        Application.Quit();
    }
}
