using UnityEngine;

/// <summary>
/// The player's bike: the enemies riding beside it, where the main camera sits, and knocking the
/// rider off, with a respawn at the last checkpoint while lives are left.
/// </summary>
public class ACPlayer : MonoBehaviour
{
	// Set by ACComputerControl for the opponent attacking on each side.
	[HideInInspector] public GameObject leftEnemy;
	[HideInInspector] public GameObject rightEnemy;
	
	// Camera spots on the bike. pauseMenu moves to 3 for the end screens.
	public Transform[] cameraPositions;
	public float ragdollTime = 3.0f;
	// A body with a rigidbody met faster than this crashes the rider.
	public float crashVelocity = 30.0f;
	// How far below the bike's centre the ground still counts as under the wheels.
	public float groundDistance = 1.0f;
	
	private int camPos = 0;
	private float ragdollTimer = 0.0f;
	private bool crashSoundPending = false;
	private int livesLeft = 0;
	private ranking rankScript;
	private ACAttack attackScript;
	private ACInput input;
	private GameOverlayObject gameOverlay;
	
	public void Start() {
		rankScript = GameObject.FindWithTag("level control").GetComponent<ranking>();
		attackScript = GetComponentInChildren<ACAttack>();
		input = FindObjectOfType(typeof(ACInput)) as ACInput;
		gameOverlay = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
		setFullCamPos(camPos);
	}
	
	public void Update() {
		if( input.GetCamera() ) {
			setFullCamPos((camPos + 1) % cameraPositions.Length);
		}
		if( ragdollTimer > 0.0f ) {
			ragdollTimer -= Time.deltaTime;
			if( ragdollTimer <= 0.0f && livesLeft > 0 ) {
				Respawn();
			}
		}
	}
	
	public void LateUpdate() {
		setFullCamPos(camPos);
		// The crash clip starts after the frame's hits, as ACAttack.OnHit stops the rider's sound
		// once it has knocked the rider off.
		if( crashSoundPending ) {
			crashSoundPending = false;
			attackScript.CrashSound(true);
		}
	}
	
	/// <summary>
	/// While the reverse camera is held the camera looks back from the same spot mirrored in front.
	/// </summary>
	public void setFullCamPos(int pos) {
		camPos = pos;
		Camera cam = Camera.main;
		if( cam != null && pos < cameraPositions.Length ) {
			Transform spot = cameraPositions[pos];
			if( input != null && input.GetReverseCamera() ) {
				Vector3 local = transform.InverseTransformPoint(spot.position);
				cam.transform.position = transform.TransformPoint(new Vector3(local.x, local.y, -local.z));
				cam.transform.rotation = spot.rotation * Quaternion.Euler(0, 180, 0);
			}
			else {
				cam.transform.position = spot.position;
				cam.transform.rotation = spot.rotation;
			}
		}
	}
	
	/// <summary>
	/// The rider can steer and drive only while the wheels touch the ground.
	/// </summary>
	public void FixedUpdate() {
		bool grounded = Physics.Raycast(transform.position, -transform.up, groundDistance);
		attackScript.SetCanSteer(grounded);
		attackScript.SetCanDrive(grounded);
	}
	
	/// <summary>
	/// Waypoints go to ranking; items, area sounds, parked cars and ragdoll triggers act here. The
	/// nitro item is counted by TempCar.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		rankScript.CheckForWaypointTrigger(other);
		
		ACItemTrigger item = other.GetComponent<ACItemTrigger>();
		if( item ) {
			item.Use();
			if( item is ACItemHeartTrigger ) {
				attackScript.MaxHeal();
			}
			else if( item is ACItemLifeTrigger ) {
				rankScript.incLives();
			}
			else if( item is ACItemInvincibleTrigger ) {
				attackScript.SetInvincible(((ACItemInvincibleTrigger)item).invincibleTimer);
				gameOverlay.ShowInvincibilityVision();
			}
		}
		
		ACAudioTrigger audioTrigger = other.GetComponent<ACAudioTrigger>();
		if( audioTrigger ) {
			audioTrigger.PlayAudio();
		}
		
		ACCarTrigger carTrigger = other.GetComponent<ACCarTrigger>();
		if( carTrigger ) {
			carTrigger.activate();
		}
		
		// Speed in km/h, as ACComputerControl measures it against MinSpeed.
		ACRagdollTrigger ragdollTrigger = other.GetComponent<ACRagdollTrigger>();
		if( ragdollTrigger && ragdollTrigger.IsTrigger && transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z * 3.6f > ragdollTrigger.MinSpeed ) {
			Ragdoll(rankScript.decLives());
		}
	}
	
	/// <summary>
	/// Another bike or a car met faster than crashVelocity crashes the rider, who stands up again
	/// while the "drive-crash-standup" clip plays. The ground has no rigidbody and crashes nothing.
	/// </summary>
	public void OnCollisionEnter(Collision collision) {
		if( collision.rigidbody && collision.relativeVelocity.sqrMagnitude > crashVelocity * crashVelocity ) {
			attackScript.Crash();
			attackScript.CrashSound(false);
			attackScript.GetComponent<Animation>().CrossFade("drive-crash-standup");
		}
	}
	
	public void OnTriggerExit(Collider other) {
		ACAudioTrigger audioTrigger = other.GetComponent<ACAudioTrigger>();
		if( audioTrigger && audioTrigger.LoopUntilExit ) {
			audioTrigger.StopAudio();
		}
	}
	
	/// <summary>
	/// The checkpoint timer holds while the rider is down. With no lives left the rider stays down,
	/// as ranking has already ended the game.
	/// </summary>
	public void Ragdoll(int lives) {
		livesLeft = lives;
		rankScript.isRagdolling = true;
		crashSoundPending = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		ragdollTimer = ragdollTime;
	}
	
	private void Respawn() {
		rankScript.GetCheckpointTransform(transform);
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		attackScript.SetRespawned();
		attackScript.MaxHeal();
		rankScript.isRagdolling = false;
	}
}
