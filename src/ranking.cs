/*
 * Tracks the player's race progress and standing. Waypoints are the children of a container.
 * Trigger hits passed to CheckForWaypointTrigger advance a running waypoint count and the lap.
 * Each frame, Update runs the checkpoint timer and whoislead, which ranks the player against the
 * opponents, and refreshes the HUD labels. A waypoint with ACCheckpoint turns the remaining
 * seconds into score and restarts the timer. pauseMenu reads GetLap to detect the finish and is
 * called on game over.
 */
using UnityEngine;
using System.Collections.Generic;

public class ranking : MonoBehaviour
{
	public GameObject playerCar;
	public ACComputerControl[] opponents;
	[HideInInspector] public int playerScore = 0;
	public int lives = 3;
	[HideInInspector] public int arrayLen = 0;
	public GameObject displayText;

	/// <summary>
	/// Per-car progress for ranking: indexes below opponents.Length hold the opponents, and the
	/// last index holds the player.
	/// </summary>
	private int[] checkarray;
	private float[] dotarray;
	
	public AudioClip checkpointClip;
	public AudioSource globalSFXSource;
	/// <summary>
	/// Seconds left to reach the next checkpoint; m_CheckpointTime is what each checkpoint
	/// restores.
	/// </summary>
	[HideInInspector] public float m_fCheckpointTime;
	public float m_CheckpointTime = 60.0f;
	
	private float preRaceTime = 0.0f;
	private int curLives = 0;
	private LifeSetter lifeSetter;
	private GameOverlayObject gameOverlay;
	
	public pauseMenu thePauseMenu;
	
	[HideInInspector]
	public bool isRagdolling = false;

	public int posi = 0;
	private List<Transform> m_Waypoints = new List <Transform>();
	private List<bool> checkpoints = new List<bool>();
	/// <summary>
	/// Counts waypoints passed over the whole race, not per lap; trackCheckpoint is the index of
	/// the last one passed.
	/// </summary>
	private int m_iCheckpoints = 0;
	private int m_iLap = 1;
	private int trackCheckpoint = 0;
	/// <summary>
	/// One list per lap of waypoint indexes already passed, so each waypoint counts once per lap.
	/// </summary>
	private List<List<int>> passedWaypoints = new List<List<int>>();

	public ranking levelControl;
	
	public GameObject waypointContainer;

	public void Awake() {
		if(Globals.debug)
			m_CheckpointTime = 999.0f;
		checkarray = new int[opponents.Length + 1];
		dotarray = new float[opponents.Length + 1];
		ResetCheckpointTime(false);
		preRaceTime = 3.0f;
		
		curLives = lives;
		lifeSetter = FindObjectOfType(typeof(LifeSetter)) as LifeSetter;
		print("Awake Excte \t 222 rnkng \t lifeSetter object " + (lifeSetter != null ? lifeSetter.gameObject.name : "null"));
		if( lifeSetter ) {
			lifeSetter.SetLives(curLives);
		}
		
		print("Awake Excte \t rnkng \t thePauseMenu object " + (thePauseMenu != null ? thePauseMenu.gameObject.name : "null"));
		if( thePauseMenu == null ) {
				thePauseMenu = GetComponent<pauseMenu>();
		}
		
		print("Awake Excte \t rnkng \t globalSFXSource object " + (globalSFXSource != null ? globalSFXSource.gameObject.name : "null"));
		if (globalSFXSource == null)
			Debug.LogError("ranking (Script): globalSFXSource variable not assigned");
		
		print("Awake Excte \t rnkng \t checkpointClip clip name : " + (checkpointClip != null ? checkpointClip.name : "null"));
		if (checkpointClip == null)
			Debug.LogError ("ranking (Script): checkpointClip variable not assigned");
		
		print("Awake Excte \t rnkng \t thePauseMenu object " + (thePauseMenu != null ? thePauseMenu.gameObject.name : "null"));
		if (thePauseMenu == null)
			Debug.LogError ("ranking (Script): Could not find component pauseMenu");
		
		ResetWaypoints();
	}
	
	public int GetCurrentLives() {
		return curLives;
	}
	
	public void incLives() {
		curLives++;
		
		if( lifeSetter ) {
			lifeSetter.SetLives(curLives);
		}
	}
	
	public int decLives() {
		curLives--;
		
		if( lifeSetter ) {
			lifeSetter.SetLives(curLives);
		}
		
		// Game over fires only when lives reach exactly zero.
		if( curLives == 0 ) {
			thePauseMenu.OnGameOver();
		}
		return curLives;
	}
	
	public void Start() {
		if( !ACPrefsManager.GetRemoveAds() ) {
			Globals.hideAds();	
		}
		
		gameOverlay = FindObjectOfType( typeof(GameOverlayObject) ) as GameOverlayObject;
	}
	
	public void Update()
	{
		if ((Input.GetKeyDown("escape")))
			Application.Quit();
		
		if ( playerCar == null ) {
			playerCar = GameObject.FindWithTag("player");
		}
		
		preRaceTime = Mathf.Max( preRaceTime - Time.deltaTime, 0.0f );
		
		//manage checkpoint time
		if( m_fCheckpointTime > 0.0f && preRaceTime == 0 && !gameOverlay.IsPaused() && !isRagdolling  && playerCar != null) {
			// The timer runs only after the countdown, while unpaused, not ragdolling and with a
			// player found. Dropping below zero clamps it to 0, which also ends this block, so
			// OnGameOver is called once.
			m_fCheckpointTime -= Time.deltaTime;
			
			if( m_fCheckpointTime < 0.0f ) {
				m_fCheckpointTime = 0.0f;
				thePauseMenu.OnGameOver();
			}
		}
		
		if( !IsDoingCountdown() && !gameOverlay.IsPaused() ) {

			whoislead();
			string scoreText = "SCORE " + (playerScore);

			if( !scoreText.Equals( gameOverlay.scoreLabel.text ) ) {
				gameOverlay.scoreLabel.text = scoreText;
			}
			
			// Whole seconds rounded down: 12.7 shows as 12.
			string timeText = Mathf.Floor(m_fCheckpointTime).ToString();
			
			if( !timeText.Equals( gameOverlay.timerLabel.text ) ) {
				gameOverlay.timerLabel.text = timeText;
			}
		}
			
	}
	
	public bool IsDoingCountdown() {
		return preRaceTime > 0.0f;
	}
	
	//set checkpoint time back to value for next checkpoint
	public void ResetCheckpointTime( bool bAwardPoints ) {
		if( bAwardPoints ) {
			// Remaining seconds become points rounded down, so 42.9 seconds left adds 42. Awake
			// passes false to start the timer without scoring.
			playerScore += Mathf.FloorToInt(m_fCheckpointTime);
			if( globalSFXSource ) {
				globalSFXSource.clip = checkpointClip;
				globalSFXSource.Play();
			}
		}
		m_fCheckpointTime = m_CheckpointTime;
	}
	
////Determines who is in front
	public void whoislead(){
		//checks how far inside the track each car is and puts them into array
		int i = 0;
		int playerid = opponents.Length;
		arrayLen = opponents.Length + 1;
		
		
		for(i=0; i<opponents.Length; i++){
			// Missing or inactive opponents keep their last recorded values, or zero.
			if(opponents[i] && opponents[i].gameObject.activeInHierarchy) {
				checkarray[i] = opponents[i].GetCurrentWaypoint();
				dotarray[i] = opponents[i].GetWayDist();
			}
		}
		checkarray[playerid] = GetCheckpoints();
		dotarray[playerid] = GetCheckDist();
		
		//decides which position player is in by counting how many opponents are ahead of it
		int count = 1;
		// Rank is 1 plus each opponent ahead: one with more waypoints passed, or the same count
		// and a larger distance. With the player on 10 and opponents on 12, on 10 at a greater
		// distance, and on 8, the rank is 3.
		for(i=0; i<opponents.Length;i++){
			if(checkarray[i] > checkarray[playerid]){
				count++;
			}
			else if(checkarray[i] == checkarray[playerid]){
				if(dotarray[i] > dotarray[playerid]){
					count++;
				}
			}
		}
		
		posi = count;
		
		string posString = "RANK " + GetPlayerPosition().ToString() + "/" + arrayLen.ToString();		
		
		if( !posString.Equals( gameOverlay.positionLabel.text ) ) {
			gameOverlay.positionLabel.text = posString;
		}
	}
	
	
	public void display(){
		GameObject gameText = Instantiate(displayText);
		
		// Only positions 1 to 5 get text, and the instance is destroyed after five seconds either
		// way.
		if( GetPlayerPosition() == 1 ) {
			gameText.GetComponent<GUIText>().text = "First Position!";
		}
		else if( GetPlayerPosition() == 2 ) {
			gameText.GetComponent<GUIText>().text = "Second Position";
		}
		else if( GetPlayerPosition() == 3 ) {
			gameText.GetComponent<GUIText>().text = "Third Position";
		}
		else if( GetPlayerPosition() == 4 ) {
			gameText.GetComponent<GUIText>().text = "Fourth Position";
		}
		else if( GetPlayerPosition() == 5 ) {
			gameText.GetComponent<GUIText>().text = "Fifth Position";
		}
		
		Destroy(gameText, 5);
	}
	
	public int GetPlayerScore() {
		return playerScore;
	}

	public void ResetWaypoints()
	{
		print("ResetWaypoints Executtes.. \t\t levelControl object is : " + (levelControl != null ? levelControl.gameObject.name : "null"));
		// Checkpoint scoring goes to the ranking on the object tagged level control, which may be
		// another instance.
		if (levelControl == null)
		   levelControl = GameObject.FindWithTag("level control").GetComponent<ranking>();
		
		posi = 0;
		m_iLap = 1;
		m_iCheckpoints = 0;
		trackCheckpoint = 0;
		
		GetWaypoints();
	}
	
	public void GetWaypoints()
	{
		print("GetWaypoints Executtes.. \t 111 rnkng \t  waypointContainer object name : " + (waypointContainer != null ? waypointContainer.name : "null"));
		if(waypointContainer == null)
		  	waypointContainer = GameObject.FindWithTag("Waypoints");
		print("GetWaypoints Executtes.. \t 222 rnkng \t  waypointContainer object name : " + (waypointContainer != null ? waypointContainer.name : "null"));

		m_Waypoints.Clear();
		checkpoints.Clear();
		passedWaypoints.Clear();
		
		if(waypointContainer == null)
			return;
		
		// The results include the container itself, so it is skipped. checkpoints stays parallel
		// to m_Waypoints.
		Transform[] waypointList = waypointContainer.GetComponentsInChildren<Transform>();

		foreach(Transform t in waypointList) {
			if(t!=waypointContainer.transform) {
				m_Waypoints.Add (t);
				ACCheckpoint c = t.GetComponent<ACCheckpoint>();
				if(c!=null) {
					checkpoints.Add(true);
				} else 
					checkpoints.Add(false);
			}
		}
		print (" GetWaypoints  executed...               m_Waypoints count is : " +m_Waypoints.Count );
	}
	
	public void CheckForWaypointTrigger(Collider other)
	{
		print (" CheckForWaypointTrigger  executed...     \t other.GameObj name : " +other.gameObject.name );
		
		//player passed through a waypoint
		if(m_Waypoints == null)
			return;
		
		// Index of the expected waypoint within this lap. With 10 waypoints, lap 2 and 13 passed,
		// it is 13 - 10 * 1 = 3.
		int nextWaypoint = m_iCheckpoints - m_Waypoints.Count * (m_iLap - 1);
		
		if(passedWaypoints.Count == m_iLap - 1)
			passedWaypoints.Add (new List<int>());
		
		//check if they missed waypoints
		if((nextWaypoint == 0 && passedWaypoints[m_iLap - 1].Count == m_Waypoints.Count) || !passedWaypoints[m_iLap - 1].Contains(nextWaypoint)) {
			// Only the expected waypoint's collider counts, so waypoints hit out of order are
			// ignored.
			if(m_Waypoints[nextWaypoint].GetComponent<Collider>() == other) {
				//player hit their next waypoint
				m_iCheckpoints++;
				trackCheckpoint = nextWaypoint;
				passedWaypoints[m_iLap - 1].Add(nextWaypoint);
				// With 10 waypoints, the 10th hit moves lap 1 to 2 and opens a new per-lap list.
				if(m_iCheckpoints >= m_Waypoints.Count * m_iLap)
				{
					m_iLap++;
					
					if(passedWaypoints.Count == m_iLap - 1)
						passedWaypoints.Add(new List<int>());
				}
				
				//pass through checkpoint
				if(checkpoints[nextWaypoint]) {
					//reward points and reset checkpoint time
					levelControl.ResetCheckpointTime( true );
					
					//unless is the last checkpoint
					if( thePauseMenu.lapCount != GetLap()-1 ) {
						// This is skipped once the final lap is complete, where pauseMenu shows
						// its own finish effect.
						gameOverlay.ShowCheckpointEffect();
					}
				}
			}
		}
	}
	
	public int GetPlayerPosition() {
		return posi;
	}
	
	public float GetCheckDist() {
		if( m_Waypoints.Count > 0 && playerCar != null ) {
			// Absolute distance along the last passed waypoint's forward axis, used to break ties
			// between cars with equal counts.
			return Mathf.Abs(m_Waypoints[GetTrackCheckpoint()].InverseTransformPoint(playerCar.transform.position).z);
		}
		return 0;
	}
	
	public int GetLap() {
		return m_iLap;
	}
	
	public int GetCheckpoints() {
		return m_iCheckpoints;
	}
	
	public int GetTrackCheckpoint() {
		return trackCheckpoint;
	}
	
	/// <summary>
	/// Puts the given transform five units above the last passed waypoint, facing the next one.
	/// After the last waypoint it wraps to face waypoint 0. With fewer than two waypoints it does
	/// nothing.
	/// </summary>
	public void GetCheckpointTransform(Transform transform) {
		if(m_Waypoints.Count <= 1)
			return;
		
		int nextTrackCheckpoint = GetTrackCheckpoint() + 1;
		
		if( nextTrackCheckpoint >= m_Waypoints.Count ) {
			nextTrackCheckpoint -= m_Waypoints.Count;
		}
		
		Transform nextCheckpoint = m_Waypoints[nextTrackCheckpoint];
		transform.position = m_Waypoints[GetTrackCheckpoint()].position + new Vector3(0.0f, 5.0f, 0.0f);
		transform.LookAt( nextCheckpoint );
	}
}
