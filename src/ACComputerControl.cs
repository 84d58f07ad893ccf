/*
 * Drives a computer-controlled car or cop along a chain of trigger waypoints and, when close
 * enough, pulls it alongside the player. Start scales the speed settings, then loads the waypoints
 * under waypointContainer. OnTriggerEnter advances currentWaypoint and lap as each waypoint's
 * collider is crossed in order. Update checks pause, countdown, crash and player state each frame,
 * then either steers the car onto a point beside the player or calls NavigateTowardsWaypoint. In
 * both modes the transform is moved directly and TouchGround snaps it to the surface below, and
 * the car claims or releases the player's leftEnemy or rightEnemy slot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is the most processing tracker for computer car behaviour. This script handles waypoints, catch up mechanics, and spawning back onto the 
/// track if you are picked up by accident.
/// </summary>
public class ACComputerControl : MonoBehaviour {
	
	public WheelCollider FrontLeftWheel, FrontRightWheel;
	public WheelCollider RearLeftWheel, RearRightWheel;
	public Transform centerOfMass;
	public Transform rearContactPatch;
	public GameObject waypointContainer;
	/// <summary>
	/// Seconds the car must stay rolled past 80 degrees before FlipVehicle rights it.
	/// </summary>
	public float resetTime = 5.0f;
	public int startingWaypoint;
	public bool catchUp = true;
	public bool isCop;

	/// <summary>
	/// Cars with isCar set do nothing in Update until Activate sets isActive.
	/// </summary>
	public bool isCar;
	public bool isActive = false;

	public bool doLaps;
	public bool canTargetPlayer = true;
	/// <summary>
	/// Sideways distance from the player's position to the point this car drives to while
	/// targeting.
	/// </summary>
	public float attackOffset = 1.5f;
	
	/// <summary>
	/// Compared with GetSpeed, so it is in km/h; a targeted player slower than this is dropped.
	/// </summary>
	public float minimumTargetSpeed = 150.0f;

	private List<Transform> waypoints = new List<Transform>();
	/// <summary>
	/// Starts at 1; the per-lap index is currentWaypoint - waypoints.Count*(lap-1).
	/// </summary>
	private int lap = 1;
	/// <summary>
	/// One list per lap, holding the waypoint indices already passed in that lap.
	/// </summary>
	private List<List<int> > passedWaypoints = new List<List<int> >();
	private WheelFrictionCurve wfc;
	private float[] engineForceValues;
	private float[] gearSpeeds;
	private float resetTimer;
	/// <summary>
	/// Rises across laps rather than wrapping. With 10 waypoints, a value of 13 on lap 2 means
	/// index 3.
	/// </summary>
	private int currentWaypoint;
	private System.Array checkpointID;
	private GameObject playerObject;
	private ACEnemy enemyScript;
	private ranking rankScript;
	/// <summary>
	/// The index within the lap of the last waypoint crossed; GetWayDist measures from it.
	/// </summary>
	private int trackCheckpoint;

	private bool stopMoving = false;

	public pauseMenu pauseMenuObject;

	public GameObject physics;

	//For crashing
	public float crashDragTime = 0.5f;
	
	//For targeting
	public Transform targetVis;
	private bool isTargetingPlayer = false;
	private bool isWithinClipDist = false;

	
	/// <summary>
	/// Speed in units per second, applied straight to the transform while the car moves
	/// kinematically.
	/// </summary>
	private float vel;
	
	public float velAccel = 10.0f;
	
	private float maxSpeed;

	public float waypointMaxSpeedAhead = 50.0f;
	public float waypointMaxSpeedBehind = 150.0f;
	public float waypointAcceleration = 10.0f;
	
	public float waypointMaxSpeed = 65.0f;
	
	private Quaternion curRot;
	private float yaw;
	
	
	public void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Enemy")
		{
			ACEnemy enemy = collision.gameObject.GetComponentInChildren<ACEnemy>();
			if(enemy)
			{
				enemy.Crash();
			}
			
		}		
	}
	
	/// <summary>
	/// A stunt trigger is passed on to the ACEnemy child. A waypoint counts only if its collider is
	/// the one at the current index and it has not yet been passed this lap. Index 0 also counts
	/// again once every waypoint of the lap is in the list.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		ACStuntTrigger stuntTrigger = other.gameObject.GetComponent<ACStuntTrigger>();
		
		if(stuntTrigger && enemyScript)
		{
			enemyScript.OnStuntTrigger();
		}
		
		ACRagdollTrigger ragdollTrigger = other.gameObject.GetComponentInChildren<ACRagdollTrigger>();
		
		if(ragdollTrigger && ragdollTrigger.IsTrigger && GetSpeed(GetComponent<Rigidbody>()) > ragdollTrigger.MinSpeed)
		{
		}
		
		if(waypoints == null)
		{
			return;
		}
		
		// Example: with 10 waypoints, lap 2 and currentWaypoint 13, this gives 3.
		int curWay = currentWaypoint - waypoints.Count*(lap-1);	
		
		// Creates the list for the current lap the first time a trigger is entered in that lap.
		if(passedWaypoints.Count == lap-1)
		{
			passedWaypoints.Add(new List<int>());
		}
		
		if((curWay == 0 && passedWaypoints[lap-1].Count == waypoints.Count) || !passedWaypoints[lap-1].Contains(curWay))
		{
			if(waypoints[curWay].GetComponent<Collider>() == other)
			{	
				// Without doLaps the car never advances past the last waypoint. Reaching it sets
				// stopMoving instead.
				if(currentWaypoint+1 < waypoints.Count || doLaps)		
				{
					currentWaypoint++;		
					trackCheckpoint = curWay;
					passedWaypoints[lap-1].Add(curWay);
					
					// Crossing a multiple of the waypoint count starts a new lap, after the passed
					// index is stored in the list of the lap it ends.
					if(currentWaypoint >= waypoints.Count*lap)
					{
						lap++;
						if(passedWaypoints.Count == lap-1)
						{
							passedWaypoints.Add(new List<int>());
						}
					}					
				}
				else if(!doLaps && currentWaypoint+1 >= waypoints.Count)
				{
					stopMoving = true;
				}						
			}	
		}
	}
	
	
	/// <summary>
	/// Engine level e scales top speeds by 1+0.03e and accelerations by 1+0.05e; at e = 10 these
	/// are 1.3 and 1.5. The fixed low centre of mass is replaced by centerOfMass when that
	/// transform is set.
	/// </summary>
	public void Start()
	{
		float engineSpeed = 1.0f + AllStatsManager.GetEngine()*0.03f;
		float engineAcceleration = 1.0f + AllStatsManager.GetEngine()*0.05f;

		velAccel *= engineAcceleration;
		waypointMaxSpeedAhead *= engineSpeed;
		waypointMaxSpeedBehind *= engineSpeed;
		waypointAcceleration *= engineAcceleration;
		waypointMaxSpeed *= engineSpeed;
		
		GetComponent<Rigidbody>().centerOfMass = new Vector3(GetComponent<Rigidbody>().centerOfMass.x, -1.5f, GetComponent<Rigidbody>().centerOfMass.z);
		
		GetComponent<Rigidbody>().isKinematic = false;
		
		SetupCenterOfMass();		
		GetWaypoints();		
		currentWaypoint = startingWaypoint;
		if(pauseMenuObject == null)
		{
			// Falls back to the object tagged "level control" when no pause menu is assigned.
			pauseMenuObject = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
		}
		Debug.Log("Start Executtes.. \t AcCompCntrlr \t levelControl object is : " + pauseMenuObject.gameObject.name);
		enemyScript = GetComponentInChildren<ACEnemy>();
		if(enemyScript != null)
			Debug.Log("Start Executtes.. \t AcCompCntrlr \t  enemyScript object is : " + enemyScript.gameObject.name);
		rankScript = FindObjectOfType(typeof(ranking)) as ranking;		
		Debug.Log("Start Executtes.. \t AcCompCntrlr \t  rankScript object is : " + rankScript.gameObject.name);
	}
	
	/// <summary>
	/// GetComponentsInChildren returns the container itself and every descendant, nested ones
	/// included, in hierarchy order. That order becomes the driving order, so only the container is
	/// skipped.
	/// </summary>
	public void GetWaypoints()
	{	
		waypoints.Clear();
		passedWaypoints.Clear();	
		if(waypointContainer == null)
			return;
		Debug.Log("GetWaypoints Executtes.. \t 111 AcCompCntrlr \t  waypointContainer object name : " + waypointContainer.name);
		
		Transform[] childTransforms = waypointContainer.GetComponentsInChildren<Transform>();

		foreach(Transform t in childTransforms)
		{
			if(t != waypointContainer.transform)
			{
				waypoints.Add(t);
			}	
		}		
	}
	
	//Fake steering code based on angular velocity of the car for turning drifting... mucho fake?
	public float GetSteer()
	{
		return -GetComponent<Rigidbody>().angularVelocity.y*10;		
	}

	public void SetCrashVel()
	{
		// Moves the kinematic speed into the rigidbody once, 20% higher, so a crashed car slides
		// on under physics. Setting vel to 0 stops the call from repeating.
		Vector3 crashVelocity = transform.forward * vel * 1.2f;
		GetComponent<Rigidbody>().velocity = crashVelocity;
		vel = 0.0f;
	}
	
	public void SetCrashDrag()
	{
		float drag = GetComponent<Rigidbody>().drag;
		
		// Each frame adds drag*deltaTime/crashDragTime. This grows the drag by a fixed share of
		// itself, so a drag of 0 never rises.
		float crashDragStep = Time.deltaTime / crashDragTime;
		
		float dragInc = drag * crashDragStep;
		
		//drag = 1.0f cap.
		
		GetComponent<Rigidbody>().drag = Mathf.Min(drag + dragInc, 1.0f);
	}
	
	/// <summary>
	/// The early returns run in order: pause menu, zero time, inactive car, countdown, invalid
	/// waypoint index and missing player. During the countdown the car is still held to the ground.
	/// </summary>
	public void Update()
	{
		if(pauseMenuObject.IsActive())
		{
			return;
		}	
		
		if(Time.timeScale == 0.0f || Time.deltaTime == 0.0f)
		{
			return;
		}
		
		if(isCar && !isActive)
		{
			return;
		}
		
		if(rankScript.IsDoingCountdown())
		{
			TouchGround();
			return;
		}
		
		if(!IsCurWayValid())
		{
			return;
		}
		
		if(null == playerObject)
		{   //finds the player object
			playerObject = GameObject.FindWithTag("player");
		}

		if(null == playerObject)
		{
			return;
		}
		ACPlayer playerScript = playerObject.GetComponent<ACPlayer>();

		if(playerScript == null)
		{
			return;
		}

		TempCar playerControl = playerObject.GetComponent<TempCar>();
		
		// A crashed car stops targeting and frees whichever side slot it held on the player.
		if(enemyScript && enemyScript.HasCrashed())
		{
			if(vel > 0)
			{
				SetCrashVel();	
			}
			
			float drag = GetComponent<Rigidbody>().drag;
			
			if(drag < 1.0f)
			{
				SetCrashDrag();
			}
		
			isWithinClipDist = false;
			isTargetingPlayer = false;
			if(playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }
            else if(playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }
			
			return;
		}
		
		CheckIfVehicleIsFlipped();
		
		//determine if playercar is the top... waypoint count is influenced by lap count.
		
		int diff = GetCurrentWaypoint() - rankScript.GetCheckpoints();
		
		float playerSpeed = GetSpeed(playerObject.GetComponent<Rigidbody>());
		
		float sqrDist = (playerObject.transform.position - transform.position).sqrMagnitude;
		// Compared against squared distances, so the pick-up range is 50 units and the clip range
		// 20.
		float sqrDistThresh = 50.0f;
		
		float clipThreshold = 20.0f;

		Vector3 targetPos;

		Vector3 local = playerObject.transform.InverseTransformPoint(transform.position);
		
        int curWay = currentWaypoint - waypoints.Count*(lap-1);

		Vector3 wayLocal = waypoints[curWay].InverseTransformPoint(transform.position);
		
        Vector3 wayLocalPlayer = waypoints[curWay].InverseTransformPoint(playerObject.transform.position);

        // True when the player lies further along the current waypoint's z axis than this car.
        bool isInFront = wayLocal.z < wayLocalPlayer.z;				

		if(isTargetingPlayer && !isCop)
		{
			// Only non-cops drop a target, when the player is too slow, has left the clip range,
			// is over 500 units away, is using nitro or is inactive.
			if(playerSpeed < minimumTargetSpeed || (isWithinClipDist && sqrDist > clipThreshold*clipThreshold) || sqrDist > 500.0f*500.0f || playerControl.IsInNitro() || !playerScript.gameObject.activeInHierarchy)
			{
				isTargetingPlayer = false;
				isWithinClipDist = false;

				if(playerScript.leftEnemy == gameObject)
	            {
	                playerScript.leftEnemy = null;
	            }
	            else if(playerScript.rightEnemy == gameObject)
	            {
	                playerScript.rightEnemy = null;
	            }
			}
		}
		
		float minSpeed = 100.0f;
		
		if(isCop)
		{
			minSpeed = 0.0f;
		}
		
		// Positive local.x means this car is on the player's right, so it aims for the right side
		// and may claim only the rightEnemy slot.
		if(local.x > 0.0f)
        {
            targetPos = playerObject.transform.position + playerObject.transform.right * attackOffset;

            if(null == playerScript.rightEnemy && Mathf.Abs(diff) < 2 && playerSpeed > minSpeed && sqrDist < sqrDistThresh * sqrDistThresh && isInFront && !playerControl.IsInNitro())
            {
                isTargetingPlayer = true;
            }
        }
        else
        {
            targetPos = playerObject.transform.position + (-playerObject.transform.right) * attackOffset;

            if(null == playerScript.leftEnemy && Mathf.Abs(diff) < 2 && playerSpeed > minSpeed && sqrDist < sqrDistThresh * sqrDistThresh && isInFront && !playerControl.IsInNitro())
            {
                isTargetingPlayer = true;
            }
        }
		
		//Turns you off if the player is inactive.
		if(!playerScript.gameObject.activeInHierarchy)
		{
			isTargetingPlayer = false;
		}
		
		if(pauseMenuObject.IsGameOver())
		{
			canTargetPlayer = false;
		}

		if(canTargetPlayer && isTargetingPlayer)
		{	
			if(local.x > 0.0f)
            {
                playerScript.rightEnemy = gameObject;                                    
            }
            else
            {
                playerScript.leftEnemy = gameObject;   
            }
									
			if(sqrDist < clipThreshold*clipThreshold)
			{
				isWithinClipDist = true;
			}
			else
			{
				isWithinClipDist = false;
			}
			
			GetComponent<Rigidbody>().isKinematic = false;
			Vector3 targetLocal = transform.InverseTransformPoint(targetPos);
			float mag = targetLocal.magnitude;
			if(mag == 0.0f)
			{
				mag = 0.0000000000000000001f;
			}
			
			// The bearing to the target, normalised to -5..5. The signed square below gives
			// -25..25 degrees added to the player's heading, so a ratio of 0.2 gives 1 degree and
			// a full sideways 1 gives 25.
			float yawLocal = (targetLocal.x/mag)*5.0f;	
			
			Vector3 targetEuler = playerObject.transform.rotation.eulerAngles;
			Vector3 curEuler = transform.rotation.eulerAngles;			
			
			float yawAdd = yawLocal*yawLocal*Mathf.Sign(yawLocal);			
			
			float nextYaw = targetEuler.y + yawAdd;
			
			Quaternion curRot = Quaternion.Euler(curEuler);
			Quaternion wantRot = Quaternion.Euler(0.0f, nextYaw, 0.0f);
			
			transform.rotation = Quaternion.RotateTowards(curRot, wantRot, 90.0f*Time.deltaTime);
			
			float yawCheck = targetLocal.z;
			
			float targetVel = playerObject.transform.InverseTransformDirection(playerObject.GetComponent<Rigidbody>().velocity).z;
			
			float velMin = Mathf.Max(targetVel, 0.0f);
			
			// Matches the player's forward speed plus the distance still to go along this car's z.
			// With the player at 30 and the target 10 ahead, that is 40, capped at 200.
			maxSpeed = Mathf.Clamp(velMin + yawCheck, 0.0f, 200.0f);
			
			// Replaces the engine-scaled value from Start for the rest of the car's life.
			velAccel = 50.0f;
				
			if(vel > maxSpeed)
			{
				vel -= velAccel*Time.deltaTime;
				vel = Mathf.Max(vel, 0.0f); 
			}
			else
			{
				vel += velAccel*Time.deltaTime;
				vel = Mathf.Min(vel, 200.0f); 
			}
			
			Vector3 addPos = ((targetPos - transform.position).normalized*vel);
			
			//clip check...	
			if((addPos*Time.deltaTime).sqrMagnitude > (targetPos - transform.position).sqrMagnitude)
			{
				transform.position = targetPos;
			}
			else
			{
				transform.position += addPos*Time.deltaTime;
			}
			
		}
		else if(!isCop)
		{
			// Cops have no waypoint driving here. When not targeting, Update does not move them.
			NavigateTowardsWaypoint(playerScript);
		}
		
		//Renders waypoint as red and the previous as white
		int curWayRen = currentWaypoint - waypoints.Count*(lap-1);
		
		Transform waypoint = waypoints[curWayRen];
		
		waypoint.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f, 0.25f);
		
		if(curWayRen > 0)
			waypoints[curWayRen-1].GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		
		if(targetVis != null)
			targetVis.position = targetPos;
		
		
	}
	
	
	/// <summary>
	/// Takes the forward part of the velocity in the body's own frame and multiplies it by 3.6 to
	/// turn m/s into km/h.
	/// </summary>
	public float GetSpeed(Rigidbody body)
	{
		// Forward speed in m/s converted to km/h, measured in the frame of the body passed in.
		return (body.transform.InverseTransformDirection(body.velocity).z*3600.0f)/1000.0f;
	}
	
	/// <summary>
	/// Makes the car kinematic and moves it along its own forward axis. It turns toward the current
	/// waypoint at a rate that grows with speed, and it always releases the player's side slot.
	/// </summary>
	public void NavigateTowardsWaypoint(ACPlayer playerScript)
	{						
		
		if(stopMoving)
		{
			TouchGround();
			
			if(playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }
            else if(playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }
			
			return;
		}
		
		int curWay = GetCurrentWaypoint();
		
		int checkpt = rankScript.GetCheckpoints();
		
		int diff = curWay - checkpt;
		
		GetComponent<Rigidbody>().isKinematic = true;
		
		int curWayOrder = currentWaypoint - waypoints.Count*(lap-1);
		
		Transform waypoint = waypoints[curWayOrder];
		
		Vector3 target = new Vector3(waypoint.position.x, transform.position.y, waypoint.position.z);
		
		
		Vector3 diffTarg = (target - transform.position).normalized;
		

		if(catchUp)
		{
			// With catchUp on, a car that is level or ahead of the ranking's count is held to
			// waypointMaxSpeedAhead. A car behind it may reach the larger waypointMaxSpeedBehind.
			if(diff > -1)
			{
				maxSpeed = waypointMaxSpeedAhead;
			}
			else
			{
				maxSpeed = waypointMaxSpeedBehind;
			}
		}
		else
		{
			maxSpeed = waypointMaxSpeed;
		}
		
		velAccel = waypointAcceleration;
		
		if(vel > maxSpeed)
		{
			vel -= velAccel*Time.deltaTime;
			// The clamp stops at maxSpeed, so the car settles on the limit instead of passing it.
			vel = Mathf.Max(vel, maxSpeed);	
		}
		else
		{
			vel += velAccel*Time.deltaTime;
			vel = Mathf.Min(vel, maxSpeed);	
		}
	
		Vector3 moveIn = transform.forward*vel;
		
		transform.position += moveIn*Time.deltaTime;
		
		TouchGround();
		
		float yawOb = waypoint.localEulerAngles.y;
		
		float yawAccel = 50.0f;
		
		if(yaw > yawOb)
		{
			yaw -= yawAccel*Time.deltaTime;
			yaw = Mathf.Max(yaw, yawOb);
		}
		else
		{
			yaw += yawAccel*Time.deltaTime;
			yaw = Mathf.Min(yaw, yawOb);	
		}
		
		Quaternion curRot = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
		Quaternion wantedRot = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
		
		curRot.SetLookRotation(transform.forward);
		// The target direction has its height flattened to this car's y, so only the heading
		// changes.
		wantedRot.SetLookRotation(diffTarg);
		
		// Degrees per second grow with the square of speed: vel 20 gives 20 and vel 50 gives 125.
		// A slow car barely turns.
		float turnRate = Mathf.Pow(vel, 2.0f) * 0.05f;
		
		float turnRatePhys = turnRate*Time.deltaTime;
		
		transform.rotation = Quaternion.RotateTowards(curRot, wantedRot, turnRatePhys);
		
		if(playerScript.leftEnemy == gameObject)
        {
            playerScript.leftEnemy = null;
        }
        else if(playerScript.rightEnemy == gameObject)
        {
            playerScript.rightEnemy = null;
        }
	}
	
	/// <summary>
	/// Lifts the car 10 units and sweeps its rigidbody down up to 1000 to find the surface. The car
	/// is then dropped onto the surface and pitched so that forward lies at right angles to the
	/// ground normal. With no hit, the car goes back to its old height.
	/// </summary>
	public void TouchGround()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y + 10.0f, transform.position.z);
		
		RaycastHit hit;
		float maxDist = 1000.0f;
		
		if(GetComponent<Rigidbody>().SweepTest(-transform.up, out hit, maxDist))
		{
			transform.position = new Vector3(transform.position.x, transform.position.y - hit.distance, transform.position.z);
			transform.forward = Vector3.Cross(transform.right, hit.normal);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, transform.position.y - 10.0f, transform.position.z);
		}
	}
	
	public void SetupCenterOfMass()
	{	
		if(null != centerOfMass)
		{			
			GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;			
		}		
	}
	
	public void CheckIfVehicleIsFlipped()
	{
       // Roll between 80 and 280 degrees means the car is tilted more than 80 degrees either way.
       // The timer resets as soon as it comes back.
       if(transform.localEulerAngles.z > 80.0f && transform.localEulerAngles.z < 280.0f)
        {
            resetTimer += Time.deltaTime;
        }
        else
        {
            resetTimer = 0.0f;
        }

       if(resetTimer > resetTime)
       {
           FlipVehicle();
       }
	}
	
	public void FlipVehicle()
    {
        // A look rotation with the default up axis keeps the heading and clears roll. The small
        // lift and the cleared velocities let the car settle.
        transform.rotation = Quaternion.LookRotation(transform.forward);
        transform.position += Vector3.up * 0.5f;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        resetTimer = 0.0f;
        Debug.LogError(gameObject.name + " Flipping!");
    }
	
	public float GetWayDist()
	{
		if(!IsCurWayValid())
		{
			return 0.0f;
		}
		
		// The distance along the z axis of the last waypoint passed, taken as an absolute value.
		// It is 0 while the index is out of range.
		return Mathf.Abs(waypoints[GetTrackWaypoint()].InverseTransformPoint(transform.position).z);
	}
	
	public int GetLap()
	{
		return lap;
	}
	
	public int GetCurrentWaypoint()
	{
		return currentWaypoint;
	}
	
	public int GetTrackWaypoint()
	{
		return trackCheckpoint;
	}
	
	public bool IsCurWayValid()
	{
		bool isValid = false;
		
		if(waypoints.Count > 0)
		{
			int waySize = waypoints.Count;
			// The index within the current lap, as currentWaypoint keeps rising across laps.
			int curWay = currentWaypoint - waySize*(lap-1);
			// Example: with 10 waypoints on lap 3, currentWaypoint 25 gives 5 and is valid, while
			// 30 gives 10 and is not.
			isValid = curWay > -1 && curWay < waySize;	
		}
		
		return isValid;
	}
	
	public void Activate()
	{
		isActive = true;
	}
}
