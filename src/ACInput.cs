/*
 * Gathers player controls each frame from on-screen ACInputButtons, named Input axes and buttons,
 * and the accelerometer, and offers them through getters. Update first calls UpdateInput, which
 * clears every flag and then refills them unless the pause menu is active or the game is over.
 * Update then uses the Vertical axis when it is nonzero, or eases the value toward +1 for throttle
 * or -1 for brake. Horizontal comes from the smoothed accelerometer on iPhone and Android and from
 * the Horizontal axis elsewhere. Several getters also read Input directly when called.
 */
using UnityEngine;

public class ACInput : MonoBehaviour {

  public float shakeMag = 1.5f;
	public ACInputButton gasButton;
	public ACInputButton brakeButton;
	public ACInputButton attackButton;
	public ACInputButton trickButton;
	public ACInputButton nitroButton;
	public ACInputButton pauseButton;
	public ACInputButton cameraButton;
	public ACInputButton reverseCameraButton;
	
  private float vert;
  private float hori;
  Vector3 acc = Vector3.zero;
  public float smoothTime = 0.2f;
  public bool useAccelerometer = true;
  
  public pauseMenu pauseObject;
  
  private float lastVert;
  private float nextVert;
  private float vertStep;
  
  private bool throttle;
  private bool brake;
  private bool attack;
  private bool attackLeft;
  private bool attackRight;
  private bool trick;
  private bool lastTrick;
  private bool nitro;
  private bool pause;
  private bool cameraPosition;
  private bool reverseCameraPosition;
  

  public void Awake ()
  {
  	Debug.Log (" ACInput ---- Awake executed..        Pause Object Name : " + (pauseObject != null ? pauseObject.name : "null"));
  	if(pauseObject == null) {
		// Falls back to the pauseMenu on the object tagged "level control" when none was assigned.
		pauseObject = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
	}
  }


	// Use this for initialization
	public void Start ()
	{
	  // The nitro button stays hidden until EnableNitroTex turns it on.
	  nitroButton.gameObject.SetActive(false);
      if(pauseObject == null) {
        pauseObject = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
      }
      ACInputButton.Clear();
	}
	
	// Update is called once per frame
	public void Update ()
	{
    UpdateInput();
    
     // The old target is captured before it is recomputed, so a change between frames can be
     // detected.
     float prevVert = nextVert;
     if(Mathf.Abs(Input.GetAxis("Vertical")) != 0) {
       vert = Input.GetAxis("Vertical");
     } else {
       nextVert = 0f;
       if(throttle) {
         // Throttle and brake are exclusive in UpdateInput, so the target is +1 or -1, or 0 while
         // paused.
         nextVert += 1f;
       }
       if(brake) {
         nextVert -= 1f;
       }
       // When the target changes the ease restarts from the value the throttle had.
       if(nextVert != prevVert) {
         lastVert = vert;
         vertStep = 0f;
       }
       
       // SmoothStep eases from the value at the moment of change to the target; vertStep is the 0
       // to 1 progress.
       vert = Mathf.SmoothStep(lastVert, nextVert, vertStep);
       
    }
      
     if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
        hori = Mathf.Clamp(acc.x, -1, +1);
      }
      else {
        hori = Input.GetAxis("Horizontal");
      }
      
      if(vertStep < 1f) {
      	// With smoothTime 0.2, vertStep climbs from 0 to 1 in 0.2 seconds of frames.
      	vertStep = Mathf.Min(vertStep + Time.deltaTime / smoothTime, 1f);
      }

	
  }
  
  public void UpdateInput()
  {
    //Get physical input
    lastTrick = trick;
    throttle = false;
    brake = false;
    attack = false;
    trick = false;
    nitro = false;
    cameraPosition = false;
    reverseCameraPosition = false;
    pause = false;
    
    //Ignore input if we have bonus menu up (it's currently paused)
    if(pauseObject.IsActive() || pauseObject.IsGameOver()) {
      return;
    }
    
    //Don't worry about physical buttons if we're on mobile
    ACInputButton.UpdateRaycast();
    if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
      trick = Input.GetButton("Trick");
      cameraPosition = Input.GetButtonDown("CamPos");
    }
    
    if(brakeButton.BeingPressed()) {
      brake = true;
    }
    else {
      // Throttle is on whenever brake is not held, so the bike accelerates without input.
      throttle = true;
    }
    
    if(attackButton.WasClicked()) {
      attack = true;
    }
    
    if(trickButton.BeingPressed()) {
      trick = true;
    }
    
    if(nitroButton.WasClicked()) {
      nitro = true;
    }
    
    if(cameraButton.WasClicked()) {
    cameraPosition = true;
    }
    
    if(reverseCameraButton.BeingPressed()) {
    reverseCameraPosition = true;
    }
    
    if(pauseButton.WasClicked()) {
      pause = true;
    }
    // Each unpaused frame moves three quarters of the way toward the new accelerometer reading, so
    // the value follows quickly but loses single-frame jitter.
    acc = Vector3.Lerp(acc, Input.acceleration, 0.75f);
  }
  
  public bool IsWithinRect(Vector2 pos, Rect rec) {
    // The comparisons are strict, so a point exactly on an edge counts as outside.
    return (pos.x > rec.xMin) && (pos.x < rec.xMax) && (pos.y > rec.yMin) && (pos.y < rec.yMax);
  }
  
  public float GetTilt() {
    // Tilt is the smoothed forward-back axis, clamped to -1 to 1.
    return Mathf.Clamp(acc.y, -1f, +1f);
  }

  public float GetHorizontal() {
    return hori;
  }
  
  public float GetVertical() {
    return vert;
  }
  
  public bool GetAttack() {
    if (Input.GetButtonUp ("Attack")) {
      return true;
    }
    return attack;
  }
  
  public bool GetAttackLeft() {
		if (Input.GetButtonUp ("Attack left")) {
			return true;
		}
    return attackLeft;
  }
  
  public bool GetAttackRight() {
		if (Input.GetButtonUp ("Attack right")) {
			return true;
		}
    return attackRight;
  }

  public bool GetTrick() {
    if (Input.GetButton("Trick")) {
      return true;
    }
    return trick;
  }

  public bool GetTrickDown() {
    // True only on the frame trick turns on, using the flag saved at the start of UpdateInput.
    return (!lastTrick && (trick == true));
  }

  public bool GetTrickUp() {
    return (lastTrick && !trick);
  }

  public bool GetNitro() {
		if (Input.GetButtonDown ("Nitro")) {
			return true;
		}
    return nitro;
  }

  public bool GetCamera() {
    return cameraPosition;
  }

  public bool GetReverseCamera() {
    return reverseCameraPosition;
  }


  public bool GetPause() {
    if (Input.GetButtonUp ("Pause"))
      return true;
    return pause;
  }

  public bool GetRecover() {
    if (Input.GetButtonDown ("Remount")) {
      return true;
    }
    // A shake counts when the raw acceleration exceeds shakeMag; with 1.5 the squared limit is
    // 2.25. The smoothed acc is not used here.
    if(Input.acceleration.sqrMagnitude > shakeMag * shakeMag) {
      return true;
    }
    return false;
  }
  
  public void EnableNitroTex(bool en) {
    nitroButton.gameObject.SetActive(en);
  }
}
