/*
 * Walks a NavMesh character along the waypoint array by retargeting its AICharacterControl each
 * time the agent gets within stopping distance. With repeatWaypoints it wraps from the last
 * waypoint to the first, destroying itself there if destroy is set. Otherwise it either halts at
 * the last waypoint or, when allowStop is set, sends the agent to stopWaypoint and disables
 * itself. triggerHit blocks another advance for two seconds after each one, so one arrival is not
 * counted again on the following physics steps.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.AI;

public class RunCirclesNavMesh : MonoBehaviour
{
	public bool destroy;
	public float speed;
	public bool repeatWaypoints = true;
	public bool allowStop;
	public GameObject[] waypoint;
	public int previousWaypoint;
	public int currentWaypoint;
	public int stopWaypoint;
	public bool triggerHit;
	public NavMeshAgent nma;		
	public AICharacterControl aicc;	
	[HideInInspector]
	public float nmaStoppingDistance;


    void Start()
	{
		destroy = false;
		previousWaypoint = 0;
		currentWaypoint = 0;
		nma.speed = speed;
		// OnEnable also runs and sets the first target; Start repeats it and resets destroy.
		aicc.target = waypoint[currentWaypoint].transform;
	}

	public void isStop (bool allow)
	{
		allowStop = allow;
	}

	public void SetStopPoint (int waypointIndex)
	{
		stopWaypoint = waypointIndex;
	}

	void OnEnable()
	{
		previousWaypoint = 0;
		currentWaypoint = 0;
		nma.speed = speed;
		// The inspector stopping distance is kept in nmaStoppingDistance before the agent is made
		// to count arrival within 1 unit; re-enabling restarts the route at waypoint 0.
		nmaStoppingDistance = nma.stoppingDistance;
		nma.stoppingDistance = 1;
		aicc.target = waypoint[currentWaypoint].transform;
	}
	
	void FixedUpdate()
	{
		if ( nma.remainingDistance <= nma.stoppingDistance )
		{
			
			if (repeatWaypoints) 
			{
				if (!triggerHit) 
				{
					triggerHit = true;				

                    // With four waypoints this branch steps 0→1→2→3, and at 3 the else branch
                    // wraps back to 0.
                    if ( currentWaypoint < waypoint.Length - 1 ) 
                    {
                        previousWaypoint = currentWaypoint;
                        currentWaypoint += 1;
                    } 
                    else
                    {
                        if (destroy == true)
                        {
                            // Destroy takes effect at the end of the frame, so retargeting below
                            // still runs this step.
                            Destroy(gameObject);
                        }

                        previousWaypoint = waypoint.Length - 1;
                        currentWaypoint = 0;

                    }

                   aicc.target = waypoint[currentWaypoint].transform;

                    StartCoroutine(ResetTriggerHit());
				}
			} 
			else if (!repeatWaypoints) 
			{
				if (!triggerHit) 
				{
					triggerHit = true;	

					if ( currentWaypoint < waypoint.Length - 1 ) 
					{
						if (!allowStop) 
						{
							previousWaypoint = currentWaypoint;
							currentWaypoint += 1;
							aicc.target = waypoint [currentWaypoint].transform;
							StartCoroutine (ResetTriggerHit ());
						}

						// The allowStop branch advances previousWaypoint but not currentWaypoint.
						// Disabling the script stops FixedUpdate but not the started coroutine, so
						// triggerHit still clears after two seconds.
						if (allowStop) 
						{
							previousWaypoint = currentWaypoint;
							aicc.target = waypoint [stopWaypoint].transform;
							StartCoroutine (ResetTriggerHit ());
							this.enabled = false;
						}
					} 
					
					else 
					{
						if (destroy == true)
						{
							Destroy (gameObject);
						}
								
						// Past the last waypoint the target is cleared, the script disables itself
						// and the rigidbody is made kinematic.
						aicc.target = null;
                        StartCoroutine(ResetTriggerHit ());
	                    this.enabled = false;
                        GetComponent<Rigidbody>().isKinematic = true;
                    }

				}			
			}

		}
	}
	
	IEnumerator ResetTriggerHit()
	{	
		yield return new WaitForSeconds(2);
		triggerHit = false;		
	}
	
}
