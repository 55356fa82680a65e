using UnityEngine;

/// <summary>
/// The player's gun: fires one bullet each time canfire is set.
/// </summary>
public class shoot : MonoBehaviour {

    public static bool canfire;
    public GameObject bullet;
    public GameObject BulletSpawner;
    public float speed = 100f;
    GameObject clone;

	// Update is called once per frame
	void Update () {
		if (canfire)
        {
            canfire = false;
            clone = Instantiate(bullet, BulletSpawner.transform.position, BulletSpawner.transform.rotation) as GameObject;
            // Bullets travel along the spawner's local X axis, as the police's do.
            clone.GetComponent<Rigidbody>().velocity = BulletSpawner.transform.TransformDirection(new Vector3(speed, 0, 0));
        }
	}
}
