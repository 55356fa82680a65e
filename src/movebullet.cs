using UnityEngine;

public class movebullet : MonoBehaviour {

	public float range = 10;

	// Use this for initialization
	void Start () {
		// Destroys the bullet 5 seconds after it spawns, whatever range is set to.
		Destroy (gameObject, 5);  //Remove bullets after n seconds
	}

	// Update is called once per frame
	void Update () {
	}
}
