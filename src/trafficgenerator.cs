/*
 * Every 15 seconds, starting two seconds after Start, trafficars spawns a random traffic prefab at
 * a random viewpoint with no rotation.
 */
using UnityEngine;

public class trafficgenerator : MonoBehaviour {

	public GameObject[] traffics;
	private int index;
	private int index2;
	public Transform[] viewpoint;
	private Quaternion quat;

	// Use this for initialization
	void Start () {
		InvokeRepeating ("trafficars", 2, 15);
	}

	void StopGenerate()
	{
		CancelInvoke ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void trafficars()
	{
		// Integer Random.Range excludes its maximum, so index is 0 or 1 and index2 runs from 0 to
		// 15.
		index = Random.Range (0, 2);
		index2 = Random.Range (0, 16);
		Instantiate (traffics [index], viewpoint [index2].position, Quaternion.identity);
	}

}
