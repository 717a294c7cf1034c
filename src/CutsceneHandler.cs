/*
 * Moves a cutscene character on a NavMeshAgent that loops through patrol waypoints, running
 * between them and idling at each one for a set wait, while turning to face lookAtTarget every
 * physics step. Awake hides both canvases and starts patrolling only when more than one waypoint
 * is set. FixedUpdate calls Patrol, which advances the waypoint index and hands it to
 * SetNextTarget. When a trigger tagged PlayerCar is entered, the patrol ends, a kick plays, the
 * canvases show and, after a delay, the car is pushed upward.
 */
using UnityEngine;
using System.Collections;

public class CutsceneHandler : MonoBehaviour {
	
	private Gameplay_Script_Handler gamePlay;
	private NavMeshAgent nav;
	private Animation ani;

	public Transform[] patrolWayPoints;
	public bool isPatrolling;
	private int wayPointIndex;
	private float waitAtTargetTimer;
	public float patrolSpeed = 2f;
	public float atTargetWaitTime = 3f;


	public float Force;
	public float Radius;
	public float Power;
	public float upwardslift;
	public Vector3 explosionPos;
	public Transform lookAtTarget;


	public GameObject Rcc_canvas;
	public GameObject GP_canvas;







	void Awake () 
	{	
				
		Rcc_canvas.SetActive(false);
		GP_canvas.SetActive(false);
		gamePlay = GameObject.Find ("Gameplay_Script").GetComponent<Gameplay_Script_Handler>();
		nav = GetComponent<NavMeshAgent> ();
		ani = GetComponent<Animation>();
		nav.enabled = false;
		if (patrolWayPoints.Length > 1)
		{
			nav.enabled = true;
			nav.stoppingDistance = 0;
			isPatrolling = true;
			InitAgent ();
		}
		else
		{
			ani.CrossFade("Idle");
			nav.enabled = false;
		}

	}
	
	void FixedUpdate () 
	{
		if (isPatrolling)
		{
			Patrol ();
		}

		transform.LookAt(lookAtTarget);


	}

	void InitAgent ()
	{
		nav.speed = patrolSpeed;
		SetNextTarget ();
		WalkOrRun(false);
		
	}

	void Patrol ()
	{
		// While still travelling, an Idle clip is swapped back to the run clip; on arrival the
		// character idles and the wait timer counts up.
		if (nav.remainingDistance > nav.stoppingDistance) 
		{	
			if (ani.IsPlaying("Idle")) WalkOrRun(false);
		}
		else 
		{	
			if (!ani.IsPlaying("Idle"))ani.CrossFade("Idle");
			
			waitAtTargetTimer += Time.deltaTime;	
			if (waitAtTargetTimer > atTargetWaitTime)
			{
				waitAtTargetTimer = 0;					
				// The index wraps around: with three waypoints, index 2 becomes 3 % 3 = 0.
				wayPointIndex = ++wayPointIndex % patrolWayPoints.Length;			
				SetNextTarget ();
			}
			

		}
		
	}

	void WalkOrRun (bool isrun)
	{	nav.enabled = true;
        
		patrolSpeed = 6f;
		ani.CrossFade("runing");
	
		nav.speed = patrolSpeed;
		
		
	}

	void SetNextTarget ()
	{
		nav.destination = patrolWayPoints[wayPointIndex].position;
	}

	void OnTriggerEnter (Collider other )
	{
		
			if (other.gameObject.tag == "PlayerCar")
			{			
				isPatrolling = false;		
				nav.Stop(true);
				patrolSpeed = 0;
				ani.CrossFade("Kick");
				StartCoroutine (ApplyForce (other.gameObject));
				Rcc_canvas.SetActive(true);
                GP_canvas.SetActive(true);

			}


	}

	IEnumerator ApplyForce(GameObject othergameobject)
	{
		yield return new WaitForSeconds(1.1f);
		othergameobject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * Power);

	}
}
