using UnityEngine;

public class touchTask : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Player") {
			TasksManager.taskAccomplished = true;
			// Reaching this task while NextTask is 14 also shows the weapon.
			if(PlayerPrefs.GetInt("NextTask")== 14) //Show Mig Weapon
			{ArmedTarget.weaponexposed = true;}
			gameObject.SetActive (false);
		}
	}

}
