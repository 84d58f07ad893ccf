/*
 * Drives one enemy rider: it tracks hit points shown on a UISlider, plays hit animations, crashes
 * on its last hit point, on a fast collision with another rider or when its parent rolls too far,
 * and respawns after a timer while respawns remain. It attacks the player when the player's script
 * names this rider's parent as its left or right enemy. Update runs each frame in a fixed order:
 * lazy player lookup, tilt check, crash countdown, attack reaction countdown, steering animation,
 * trick end. The flags m_bIsHit, m_bIsReacting, m_bIsAttacking, m_bCrashed and isTricking gate one
 * another, and Start must run before any hit because it fetches the health slider.
 */
using UnityEngine;

public class ACEnemy : MonoBehaviour {
	
	    /// <summary>
	    /// Hit points restored on every respawn; m_iHitPoints holds the current value.
	    /// </summary>
	    private int m_HitPoints;

	    public int maxHitPoints = 3;
	    public GameObject m_HealthBar;
	    public Texture m_HealthBarFull;
	    public Texture m_HealthBarTwoThirds;
	    public Texture m_HealthBarOneThird;
	    public Transform m_AttackPosition;
	    public float m_AttackDistance = 5f;
	    public float m_MinimumReactionTime = 0f;
	    public float m_MaximumReactionTime = 0.1f;
	    public float m_CrashVelocity = 30f;

	    public AudioSource m_PunchSound;
	    public AudioSource m_KickSound;
	    public AudioSource m_CrashSound;

	    private bool m_bCrashed = false;
	    private bool m_bIsAttacking = false;
	    private bool m_bIsAttackingLeft = false;
	    private bool m_bIsReacting = false;
	    private float m_fReactionTime = 0f;
	    private Vector3 m_AttackDirection;
	    private bool m_bIsHit = false;
	    private float m_fCurrentSteer = 0f;
	    public int respawnCount = 3;
	private int m_iHitPoints; 
	private bool isTricking = false;
	private float curCrashTime = 0f;
	public float crashTime = 5f;

	private ACPlayer playerScript;
	private ACAttack attackScript;

	public float attackSpeed = 2.8f;
	public string[] tricks;

	private UISlider healthSlider;
	private bool hasSetHealthBar = false;
	private float actualCrashTime = 0;

	private GameOverlayObject gameOverlay;

	private pauseMenu m_PauseMenu;

	private string curTrick = string.Empty;

		// Use this for initialization
	public void Awake () {
		m_iHitPoints = maxHitPoints;
		m_HitPoints = maxHitPoints;
		// Because InAction counts "mount-bike" as busy, the idle drive loop in Update does not cut
		// this clip short.
		this.GetComponent<Animation>().Play("mount-bike");
	}
	
		// Use this for initialization
	public void Start () {
		m_iHitPoints = maxHitPoints;
		// Attack clips are sped up only if they exist, so with attackSpeed 2.8 a punch or kick
		// plays almost three times as fast.
		m_HitPoints = maxHitPoints;		if(GetComponent<Animation>()["kick-right"]){
			GetComponent<Animation>()["kick-right"].speed = attackSpeed;
		}
		if(GetComponent<Animation>()["punch-left"]){
			GetComponent<Animation>()["punch-left"].speed = attackSpeed;
		}
		// healthSlider, gameOverlay and m_PauseMenu are found here, and Crash, OnHit and Update
		// use them without checks.
		healthSlider = m_HealthBar.GetComponentInChildren<UISlider>();
		gameOverlay = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
		m_PauseMenu = FindObjectOfType(typeof(pauseMenu)) as pauseMenu;
	}

	    public void Crash() {
			// Guarded so a second crash neither restarts the clip and sound nor resets the down
			// timer.
			if(!m_bCrashed) {
				GetComponent<Animation>().CrossFade("crash");
				GetComponent<Animation>()["crash"].speed = 1f;
		        m_bCrashed = true;
				// Down time starts at the full crashTime; OnInstaKill halves it afterwards.
				actualCrashTime = crashTime;
				healthSlider.gameObject.SetActive(false);
				m_CrashSound.Play();
				curCrashTime = 0f;
			}
	    }

	    public bool HasCrashed() {
	      return m_bCrashed;
	    }

	   public void OnHit() {
		if(!m_bCrashed){
			gameOverlay.ShowBloodSpatter(gameObject);
			// With maxHitPoints 3 the sequence is: at 3 play "drive-hit1" and drop to 2, at 2 play
			// "drive-hit2" and drop to 1, at 1 crash and drop to 0.
			if(m_iHitPoints == 3){
				GetComponent<Animation>().CrossFade("drive-hit1");
			} else if (m_iHitPoints == 1) {
				actualCrashTime = crashTime;
				Crash();
			} else {
				GetComponent<Animation>().CrossFade("drive-hit2");
			}
			UpdateHitPoints(m_iHitPoints - 1);
		    m_bIsHit = true;
		    // Any pending or running attack is dropped, and CheckAttack waits until m_bIsHit
		    // clears before it starts a new reaction.
		    m_fReactionTime = 0;
		    m_bIsReacting = false;
		    m_bIsAttacking = false;

		}
	}

	public void OnInstaKill() {
		// Forcing one hit point makes the following OnHit take its crash branch.
		UpdateHitPoints(1);
		OnHit();
		// The crash clip is doubled in speed and the down time halved, so with crashTime 5 the
		// rider respawns after 2.5 seconds.
		foreach(AnimationState state in GetComponent<Animation>()) {
			if(state.name == "crash") {
				state.speed = 2f;
				actualCrashTime = crashTime / 2f;
			}
		}
	}

	public void OnStuntTrigger() {
	    if(!isTricking && !HasCrashed()) {
			// Random.Range with ints excludes the upper bound, so any entry of tricks can be
			// chosen.
			curTrick = tricks[Random.Range(0,tricks.Length)];
			// The trick starts only if the clip exists and is not already playing; otherwise
			// isTricking stays false.
			if(GetComponent<Animation>()[curTrick] && !GetComponent<Animation>().IsPlaying(curTrick)){
				GetComponent<Animation>().CrossFade(curTrick);
				isTricking = true;
			}
		}

	}
	
	public void OnCollisionEnter( Collision collision ) {
      if( m_bCrashed) { //Don't bother colliding if we're already dead
        return;
      }
      if( collision.rigidbody ) {
        ACEnemy enemyCollider = collision.gameObject.GetComponentInChildren<ACEnemy>();
        if( enemyCollider != null) {
		  // Squared speeds are compared to avoid a square root: with m_CrashVelocity 30 the limit
		  // is 900.
		  if (collision.relativeVelocity.sqrMagnitude > m_CrashVelocity * m_CrashVelocity) {
	            Crash();
	            // Both riders go down, and the other one's Crash guard ignores it if it has
	            // already crashed.
	            enemyCollider.Crash();
		  }
        }
      }
    }

	public void UpdateHitPoints(int newHP) {
		m_iHitPoints = newHP;
		// The multiplications by 1.0f force float division, so 2 of 3 hit points gives about 0.667
		// instead of 0.
		healthSlider.sliderValue = (m_iHitPoints * 1.0f) / (maxHitPoints * 1.0f);
	}


	// Update is called once per frame
	public void Update () {
		if(!hasSetHealthBar) {
			// On the first frame the current hit points are pushed to the slider once.
			UpdateHitPoints(m_iHitPoints);
			hasSetHealthBar = true;
		}
		if(playerScript == null) {
			// The lookup repeats every frame until an object tagged "player" exists.
			GameObject playerObject = GameObject.FindWithTag("player");
			if(playerObject != null) {
				playerScript = playerObject.GetComponent<ACPlayer>();
			}
		}
		if(attackScript == null) {
			GameObject playerObject = GameObject.FindWithTag("player");
			if(playerObject != null) {
				attackScript = playerObject.GetComponentInChildren<ACAttack>();
			}
		}

		float rotZ = transform.parent.localRotation.eulerAngles.z;
		// eulerAngles.z lies in 0 to 360, so this means a roll of more than 60 degrees either way:
		// 70 or 290 crashes, 350 (a 10 degree lean) does not.
		if(rotZ > 60 && rotZ < 300) {
			if(!HasCrashed()) {
				Crash();
			}
			// While tilted the rider skips all other logic every frame, so a crashed rider stays
			// down until it is upright.
			return;
		}

		if(m_bCrashed) { //But if we are crashed...
			curCrashTime = curCrashTime + Time.deltaTime;
			// Respawn happens only while more than one respawn remains, so with respawnCount 3 a
			// rider respawns twice and stays down after the third crash. Every crash keeps the rider
			// down for crashTime, an insta-kill for half of it.
			if(respawnCount > 1 && curCrashTime >= actualCrashTime) {
				curCrashTime = 0f;
				m_bCrashed = false;
				// Drag is reset when the rider gets back up.
				transform.parent.GetComponent<Rigidbody>().drag = 0.1f;
				UpdateHitPoints(m_HitPoints);
				healthSlider.gameObject.SetActive(true);
				respawnCount--;
			} else {
				// The rider stays down and the rest of the frame is skipped, which is also
				// permanent once respawns are used up.
				return;
			}
		}

		// The hit state lasts only while a hit clip plays; after that steering and attacks resume.
		if(m_bIsHit && !GetComponent<Animation>().IsPlaying("drive-hit1") && !GetComponent<Animation>().IsPlaying("drive-hit2")) {
			m_bIsHit = false;
		}

		CheckAttack();
		//Count down our reaction time, which will perform the actual attack when done
		if(m_fReactionTime > 0f && !attackScript.InBonusMode() && !m_PauseMenu.IsGameOver()) {
	        // Mathf.Max clamps at zero so the exact equality check below fires once the countdown
	        // ends; it pauses during bonus mode and game over.
	        m_fReactionTime = Mathf.Max(m_fReactionTime - Time.deltaTime, 0f);
	        if(m_fReactionTime == 0f) {
	          //Start the actual attack animation
	          m_bIsReacting = false;
	          m_bIsAttacking = true;
	          if(m_bIsAttackingLeft) {
	            GetComponent<Animation>().CrossFade("punch-left");
	          }
	          else {
	            GetComponent<Animation>().CrossFade("kick-right");
	          }
	          //Check to see if we hit the player
	          if(playerScript) {
	            float sqDistanceToPlayer = (playerScript.transform.position - transform.position).sqrMagnitude;
	            // Distance is compared squared: with m_AttackDistance 5 the player must be within
	            // 25 squared units.
	            if(sqDistanceToPlayer <= (m_AttackDistance * m_AttackDistance)) {
	              attackScript.OnHit();
		          if(m_bIsAttackingLeft) {
		            m_PunchSound.Play();
		          }
		          else {
		            m_KickSound.Play();
		          }
	            }
	          }
	        }
	    }

	    //Check to see if we need to stop an attack animation
	    if(m_bIsAttacking && !GetComponent<Animation>().IsPlaying("kick-right") && !GetComponent<Animation>().IsPlaying("punch-left")) {
	      m_bIsAttacking = false;
	    }

		if(CanTurn()) {
	      float desiredSteer = 0f;
	      // desiredSteer is zero here, so clamping it still gives zero and the smoothing eases
	      // m_fCurrentSteer toward zero.
	      desiredSteer = Mathf.Clamp(desiredSteer * 5f, -1f, +1f);
	      //Add some smoothing
	      float curVelocity = 0f;
	      m_fCurrentSteer = Mathf.SmoothDamp(m_fCurrentSteer, desiredSteer, ref curVelocity, 0.3f);
	      if(m_fCurrentSteer < 0) {
	        // The steer amount picks the frame of "drive-left": a steer of -0.5 poses the clip
	        // halfway through.
	        GetComponent<Animation>()["drive-left"].normalizedTime = -m_fCurrentSteer;
	        // The clip crossfades in when no other drive clip is playing; when switching from one,
	        // it is started directly.
	        if(!GetComponent<Animation>().IsPlaying("drive-right") && !GetComponent<Animation>().IsPlaying("drive-loop")) {
	          GetComponent<Animation>().CrossFade("drive-left");
	        }
	        else {
	          if(!GetComponent<Animation>().IsPlaying("drive-left")) {
	            GetComponent<Animation>().Play("drive-left");
	          }
	        }
	      }
	      else if(m_fCurrentSteer > 0) {
	        GetComponent<Animation>()["drive-right"].normalizedTime = m_fCurrentSteer;
	        if(!GetComponent<Animation>().IsPlaying("drive-left") && !GetComponent<Animation>().IsPlaying("drive-loop")) {
	          GetComponent<Animation>().CrossFade("drive-right");
	        }
	        else {
	          if(!GetComponent<Animation>().IsPlaying("drive-right")) {
	            GetComponent<Animation>().Play("drive-right");
	          }
	        }
	  
	      }
	      else if(!InAction()) {
	        if(!GetComponent<Animation>().IsPlaying("drive-left") && !GetComponent<Animation>().IsPlaying("drive-right")) {
	          GetComponent<Animation>().CrossFade("drive-loop");
	        }
	        else {
	          if(!GetComponent<Animation>().IsPlaying("drive-loop")) {
	            GetComponent<Animation>().Play("drive-loop");
	          }
	        }
	      }
    }

    // The trick flag clears once its clip ends, which lets CanTurn allow steering again.
    if(isTricking && !GetComponent<Animation>().IsPlaying(curTrick) ){
    	isTricking = false;
    }
  }

  public void CheckAttack() {
    // A hit rider does not start a new reaction.
    if(m_bIsHit) {
      return;
    }
    //Check for initial attack target if we aren't already attacking
    if(!m_bIsReacting && !m_bIsAttacking) {
      // The player is compared with the parent object. As the player's left enemy the rider kicks
      // right; as the right enemy it punches left.
      if(playerScript && playerScript.leftEnemy == transform.parent.gameObject) {
        // Float Random.Range includes both ends, so the delay lies between 0 and 0.1 seconds with
        // the default values.
        m_fReactionTime = Random.Range(m_MinimumReactionTime, m_MaximumReactionTime);
        m_bIsReacting = true;
        m_bIsAttackingLeft = false;
      }
      else if(playerScript && playerScript.rightEnemy == transform.parent.gameObject) {
        m_fReactionTime = Random.Range(m_MinimumReactionTime, m_MaximumReactionTime);
        m_bIsReacting = true;
        m_bIsAttackingLeft = true;
      }
    }
  }

  public bool CanTurn() {
    return !m_bIsHit && !isTricking && !m_bCrashed;
  }

  public void CancelActions() {
    m_bIsAttacking = false;
    m_bIsReacting = false;
  }

  public bool InAction() {
    // The mount clip counts as busy so the idle drive loop does not replace it.
    return m_bIsAttacking || m_bIsReacting || GetComponent<Animation>().IsPlaying("mount-bike");
  }
}
