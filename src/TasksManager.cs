using UnityEngine;

/// <summary>
/// Keeps the game's tasks: each task accomplished raises the saved NextTask by one.
/// </summary>
public class TasksManager : MonoBehaviour {

    public static bool taskAccomplished;
    public static bool fromdead;

	// Update is called once per frame
	void Update () {
		if (taskAccomplished)
        {
            taskAccomplished = false;
            PlayerPrefs.SetInt("NextTask", PlayerPrefs.GetInt("NextTask") + 1);
        }
	}
}
