/*
 * Moves a character back and forth along a waypoint list. FixedUpdate eases currentHeading toward
 * the target waypoint. Update moves along that heading, using the Rigidbody velocity if there is
 * one and the transform otherwise, and steps to the next index on arrival, bouncing at either end.
 * Touching a tagged character plays a punch animation, flips direction and negates speed until the
 * trigger is left. In the editor, gizmos draw the path and fill an empty list from the children of
 * show.
 */
using UnityEngine;

public class seekAIChar : MonoBehaviour {
	
	public float waypointRadius = 4;
	/// <summary>
	/// Used as the Lerp fraction per physics step: 0.5 × a 0.02 s step = 0.01, so the heading moves
	/// 1% of the way toward the target each step.
	/// </summary>
	public float damping = 0.5f;
	public float speed = 0.5f;
	public bool faceHeading = true;
	public Transform[] waypoints;
	public bool loop;
	
	private Vector3 currentHeading;
	private Vector3 targetHeading;
	public int targetwaypoint;
	private Transform xform;
	
	private bool useRigidbody;
	private Rigidbody rigidmember;

	public GameObject show;  //It is to show waypoints for non assigned waypoints
	public bool reverse;
	private Transform spawn;
	public bool IdleAI;

	public bool changeDirection;

	private Animator anim;
	/// <summary>
	/// Keeps a second matching trigger from flipping direction again until an exit clears it.
	/// </summary>
	private bool now;

	protected void Start () {
		anim = gameObject.GetComponent<Animator>();  //Animator
		changeDirection = false;
		IdleAI = false;
		xform = transform;
		spawn = transform;
		currentHeading = xform.forward;
		
		if(waypoints.Length <= 0) {
			Debug.Log("No waypoints on " + name);
			enabled = false;
		}
		//To iterate waypoints in either direction
		if (reverse) {
			// Starting in reverse moves one waypoint back; stepping below 0 bounces to index 1
			// going forward, or stays at 0 with a single waypoint.
			targetwaypoint--;
			if (targetwaypoint < 0) {
				targetwaypoint = waypoints.Length > 1 ? 1 : 0;
				reverse = false;
			}
		}
		// check for a rigidbody		
		if(GetComponent<Rigidbody>() != null) {
			useRigidbody = true;
			rigidmember = GetComponent<Rigidbody>();
		}
		else
			useRigidbody = false;		
	}
	
	protected void FixedUpdate () {
		//if AI is not waiting, then update direction
		if (!IdleAI) {
			targetHeading = waypoints [targetwaypoint].position - xform.position;
			// targetHeading is the full offset to the waypoint and is not normalized, so movement
			// is faster when the waypoint is farther away.
			currentHeading = Vector3.Lerp (currentHeading, targetHeading, damping * Time.deltaTime);
		}
	}
	
	protected void Update () {
		if (changeDirection) {
			//forward
			if (reverse == false) {
				targetwaypoint++;
				if (targetwaypoint >= waypoints.Length) {
					targetwaypoint = waypoints.Length - 1;
					reverse = true;
				}
			}
			//reverse
			if (reverse) {
				targetwaypoint--;
				if (targetwaypoint < 0) {
					targetwaypoint = waypoints.Length > 1 ? 1 : 0;
					reverse = false;
				}
			}
			changeDirection = false;
		}

		if (IdleAI == false) {
			if (useRigidbody) {
				rigidmember.velocity = currentHeading * speed;
			} else {
				xform.position += currentHeading * Time.deltaTime * speed;
			}

			if (faceHeading) {
				xform.LookAt (xform.position + currentHeading);
			}

			//Changing waypoints if waypoint reached
			if ((Vector3.Distance (xform.position, waypoints [targetwaypoint].position) <= waypointRadius)) {
				//forward
				if (reverse == false) {
					targetwaypoint++;
					if (targetwaypoint >= waypoints.Length) {
						targetwaypoint = (waypoints.Length - 1);
						reverse = true;
					}
				}
				//reverse
				if (reverse == true) {
					targetwaypoint--;
					if (targetwaypoint < 0) {
						targetwaypoint = waypoints.Length > 1 ? 1 : 0;
						reverse = false;
					}
				}
			}
		}
	}
	
	//To make waypoints visible
	private void OnDrawGizmos() {
		if (show == null) {
			show = gameObject;
		}
		
		Gizmos.color = Color.red;
		if (waypoints.Length == 0) {
			if (show != null) {
				// The array includes show's own Transform, which the copy from index 1 leaves out.
				Transform[] startSpawn = show.GetComponentsInChildren<Transform> ();
				waypoints = new Transform[startSpawn.Length - 1];
				for (int i = 1; i < startSpawn.Length; i++) {
					waypoints [i - 1] = startSpawn [i];
				}
			}
		} else {
			for (int i = 0; i < waypoints.Length; i++) {
				int nextWaypoint = i + 1;
				// The last waypoint has no successor, so lines join consecutive points only, with
				// no line back to the first.
				if (i != waypoints.Length - 1) {
					Gizmos.DrawLine (waypoints [i].position, waypoints [nextWaypoint].position);

				}
			}
		}
				
	}

	void OnTriggerEnter (Collider col)  //On collisions with other objects AI changes direction
	{	
		if (now == false) {
			if (col.tag == "AICharacter" || col.tag == "Police" || col.tag == "Gangster") {
				anim.SetBool ("Punch", true);
				changeDirection = true;
				// A negative speed moves the character against currentHeading until the exit
				// handler restores the sign.
				speed = -speed;
				reverse = !reverse;
				now = true;
			}
		}
	}
	
	void OnTriggerExit (Collider col)
	{	
		if (now == true) {
			if (col.tag == "AICharacter" || col.tag == "Police" || col.tag == "Gangster") {
				now = false;
				anim.SetBool ("Punch", false);
				speed = -speed;
			}
		}
	}

}
