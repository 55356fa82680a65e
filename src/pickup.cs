using UnityEngine;

public class pickup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider col)
	{
		// Only the player collects; the pickup is disabled, not destroyed.
		if (col.tag == "Player") {
			gameObject.SetActive (false);
		}
	}
}
