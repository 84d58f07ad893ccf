/*
 * Runs the race's pause, win and game-over flow. Update watches the pause input, the final lap,
 * the death countdown and any pending level load, and drives Time.timeScale and audio muting from
 * the display flag. OnGUI turns clicks on the overlay's three buttons into a loadLevel value that
 * the next Update acts on. CalculateWinScreen or CalculateGameOverScreen builds each end screen
 * once and saves scores through ACPrefsManager. ranking calls OnGameOver when lives or checkpoint
 * time run out.
 */
using UnityEngine;
using System;

public class pauseMenu : MonoBehaviour
{
	
	public bool display = false;
	public GameObject playerCar;
	public bool leaveTimeScaleAlone = false;
	public int lapCount = 3;
	public bool displayRaceOver = false;
	/// <summary>
	/// Set on the frame the last lap completes, so the win sequence starts once and IsGameOver is
	/// already true during the 1.5 second delay.
	/// </summary>
	private bool triggeredWinDelay = false;
	private bool m_bDisplayGameOver = false;
	/// <summary>
	/// Zero means no death countdown is running; OnPlayerDeath arms it.
	/// </summary>
	private float curDeathTime = 0.0f;
	public float deathTime = 5.0f;
	private ACInput input;
	private int buttonTriggered = 0;
	private bool isLoadingLevel = false;
	private ranking rankScript;
	private bool poppedUpTutorial = false;
	private int firstPlacePoints = 2000;
	private int secondPlacePoints = 1000;

	public float physicsTimeStep = 0.02f;
	private bool needShowPauseButtons = false;
	private float showPauseButtonsTime = 0.0f;
	/// <summary>
	/// -1 means nothing to load. Clicks set 0 for scene 0, or 1 for a load through the button that
	/// buttonTriggered picks: 1 is left, 2 is middle and any other value is right.
	/// </summary>
	private int loadLevel = -1;
	private int currentlyLoadedLevel = 1;
	private bool isMuted = false;
	public AudioClip m_WinAudio;	///< Win Sound 
	public AudioClip m_LoseAudio;	///< Lose Sound 
	private AudioSource m_AudioSourceNonLoop;
	private GameOverlayObject gameOverlayObject;
	
	private bool showAdsOnPause = false;
	
	void OnApplicationPause(bool paused)
	{
		var renderers = FindObjectsOfType(typeof(SkinnedMeshRenderer));
		foreach(SkinnedMeshRenderer mesh in renderers)
		{
			mesh.sharedMesh.vertices = mesh.sharedMesh.vertices;
			mesh.sharedMesh.colors   = mesh.sharedMesh.colors;
			mesh.sharedMesh.colors32 = mesh.sharedMesh.colors32;
			mesh.sharedMesh.uv       = mesh.sharedMesh.uv;
		}

		// Backgrounding the app mid-race opens the pause overlay, but not over an end screen.
		if( paused && !IsGameOver() ) {
			display = true;
			gameOverlayObject.SetPauseMode(display);
			gameOverlayObject.pauseButtons.ShowPause();
		}
		
		if (!paused) {
			isMuted = false;
		}
	}
	
	public void Start() {
		Time.timeScale = 1.0f;
		isMuted = false;
		m_AudioSourceNonLoop = gameObject.AddComponent<AudioSource>();

		m_AudioSourceNonLoop.playOnAwake = false;
		m_AudioSourceNonLoop.loop = false;
		
		ShowTutorial();
	}
	
	public void ShowTutorial(bool forceShow = false) {
		poppedUpTutorial = Globals.ShowTutorial( "LevelTutorial",
											 "How To Play",
											 "The large yellow button bottom right is stunts, red skull above that is brakes (turns off the gas), blue button is nitro, purple button is pause menu. Bottom left Red fist is to attack, the eye lets you see behind you and the camera switches angles!",
											 forceShow );
	}
	
	public void Awake() {
		if( Application.loadedLevelName != null && Application.loadedLevelName != String.Empty ) {
			// The level number is the second space-separated word of the scene name, so "Level 4"
			// gives 4. With no scene name, the saved selection is used, which defaults to 1.
			currentlyLoadedLevel = int.Parse (Application.loadedLevelName.Split(new char[] {' '})[1]);
		}
		else {
			currentlyLoadedLevel = PlayerPrefs.GetInt("selectedLevel", 1);
		}
		
		input = FindObjectOfType(typeof(ACInput)) as ACInput;
		rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
		gameOverlayObject = FindObjectOfType( typeof(GameOverlayObject) ) as GameOverlayObject;
	}
	
	public void Update() {
		// Buttons hidden behind an ad return five real seconds later. Real time is used because
		// timeScale is 0 on end screens.
		if( needShowPauseButtons && Time.realtimeSinceStartup >= showPauseButtonsTime ) {
			ShowPauseButtons();
			needShowPauseButtons = false;
		}
		
		// Audio is paused while time is frozen, and resumed once time runs or an end state begins,
		// so end-screen sounds stay audible.
		if( isMuted ) {
			if( Time.timeScale == 1.0f || IsGameOver() ) {
				AudioListener.pause = false;
				isMuted = false;
			}
		}

		if( !isMuted && Time.timeScale == 0.0f && !IsGameOver() ) {
			AudioListener.pause = true;
			isMuted = true;
		}			
		
		if(playerCar == null) {
			playerCar = GameObject.FindWithTag("player");
		}
		else if( rankScript && !triggeredWinDelay && !displayRaceOver && lapCount == rankScript.GetLap()-1 ) 
		{
			// ranking starts its lap at 1 and raises it after each full lap, so with lapCount 3
			// this fires when GetLap returns 4. The score is settled now, and the race-over screen
			// follows 1.5 seconds later.
			gameOverlayObject.ShowFinalCheckpointEffect();
			playerCar.GetComponent<ACPlayer>().setFullCamPos(3);
			CalculateWinScreen();
			if( !ACPrefsManager.GetRemoveAds() ) {
				Globals.showAds();
			}
			if( !ACPrefsManager.GetRemoveFullAds() ) {
			}
			
			triggeredWinDelay = true;
			Invoke( "DelayedRaceOver", 1.5f );
		}
		
		if( playerCar != null && IsGameOver() ) {
			playerCar.GetComponent<SoundController>().Mute( true );
		}
		
		// A tutorial reported by ShowTutorial toggles pause once, as a pause press would. Clearing
		// showAdsOnPause lets OnGUI request ads again.
		if (input.GetPause() || poppedUpTutorial ) {
			showAdsOnPause = false;
			display = !display;
			gameOverlayObject.SetPauseMode(display);
			if( display ) {
				gameOverlayObject.pauseButtons.ShowPause();
			}
			poppedUpTutorial = false;
		}
		
		// timeScale is rewritten every frame from display, and stays 1 once a level is loading.
		if (display && !isLoadingLevel) {
			Time.timeScale = 0;
		}
		else {
			Time.timeScale = 1;
		}
		
		// The countdown uses scaled time, so it halts while paused. With deathTime 5, OnGameOver
		// runs after about five seconds of play.
		if( curDeathTime != 0.0f ) {
			curDeathTime = Mathf.Max( curDeathTime - Time.deltaTime, 0.0f );
			if( curDeathTime == 0.0f ) {
				OnGameOver();
			}
		}
		
		if ( loadLevel > -1 ) {
			isLoadingLevel = true;

			if (loadLevel == 0) {
				Time.timeScale = 1;
				Application.LoadLevel(0);
			}
			else if (loadLevel == 1) {
				if( buttonTriggered == 1 ) {
					gameOverlayObject.pauseButtons.leftButton.gameObject.AddComponent<LoadSelectedLevel>();
				}
				else if( buttonTriggered == 2 ) {
					gameOverlayObject.pauseButtons.middleButton.gameObject.AddComponent<LoadSelectedLevel>();
				}
				else {
					gameOverlayObject.pauseButtons.rightButton.gameObject.AddComponent<LoadSelectedLevel>();
				}
			}
		}
	}
	
	public void DelayedRaceOver() {
		displayRaceOver = true;
		
		if( !ACPrefsManager.GetRemoveAds() ) {
			Globals.showAds( );	
		}
	}
	
	public void OnGUI()
	{
		if (display) {
			// Ads are requested once each time the pause screen opens.
			if (!showAdsOnPause) {
				showAdsOnPause = true;
				Globals.showAds();
			}
			
			if( gameOverlayObject.pauseButtons.leftButton.IsClicked() ) {
				Time.timeScale = 1;
				loadLevel = 0;
				Globals.hideAds();
			}
			
			// The middle button clears staticscript.goStatic and loads through a LoadSelectedLevel
			// on that button.
			if( gameOverlayObject.pauseButtons.middleButton.IsClicked() ) {
				staticscript.goStatic = false;
				loadLevel = 1;
				buttonTriggered = 2;
				Globals.hideAds();
			}
			
			if( gameOverlayObject.pauseButtons.rightButton.IsClicked() ) {
				showAdsOnPause = false;
				display = false;
				gameOverlayObject.SetPauseMode(false);
				Globals.hideAds();
			}
		}
		
		// End screens force display off so the pause overlay cannot reopen over them. Once a level
		// is loading they stop forcing timeScale to 0, which would carry over into the menu.
		if (displayRaceOver && !isLoadingLevel) {
			display = false;
			raceOver();
		}
		
		if( m_bDisplayGameOver && !isLoadingLevel ) {
			display = false;
			GameOver();
		}
	}
	
	public void OnGameOver()
	{
		// This makes IsGameOver true, so backgrounding no longer opens the pause screen and audio
		// is not paused with time.
		m_bDisplayGameOver = true;
		
		if( playerCar != null ) { 
			playerCar.GetComponent<ACPlayer>().setFullCamPos(3);
		}
		
		CalculateGameOverScreen();
		
		if( !ACPrefsManager.GetRemoveAds() ) {
			Globals.showAds();
		}
		
		if( !ACPrefsManager.GetRemoveFullAds() ) {
			Globals.showFullScreenAd();
		}
	}
	
	public void CalculateGameOverScreen()
	{
		playAudioClipNonLoop( m_LoseAudio );
		
		GameObject levelControl = GameObject.FindWithTag("level control");
		
		if( levelControl ) {
			// Shows this run's score beside the level's stored best and the saved total, without
			// saving anything.
			int iScore = levelControl.GetComponent<ranking>().GetPlayerScore();
			
			gameOverlayObject.SetPauseMode(true);
			gameOverlayObject.pauseButtons.ShowGameOver( iScore, ACPrefsManager.GetScore(currentlyLoadedLevel),ACPrefsManager.GetScore() );
			
			if( !ACPrefsManager.GetRemoveAds() ) {
				gameOverlayObject.pauseButtons.HideButtonsOnAd();
				needShowPauseButtons = true;
				showPauseButtonsTime = Time.realtimeSinceStartup + 5.0f;
			}
		}
	}
	
	public void CalculateWinScreen()
	{
		playAudioClipNonLoop( m_WinAudio );
		
		GameObject levelControl = GameObject.FindWithTag("level control");
		
		if( levelControl ) {
			// Example: a score of 3500 in first place becomes 3500 + 2000 = 5500; third place or
			// lower adds nothing. 5500 is stored as the level best only if it beats the old best.
			// It is also added to the total and earns FloorToInt(5.5) = 5 bonus bucks.
			int iPlacePoint = 0;
			
			if( rankScript.GetPlayerPosition() == 1 ) {
				iPlacePoint = firstPlacePoints;
			}
			else if( rankScript.GetPlayerPosition() == 2 ) {
				iPlacePoint = secondPlacePoints;
			}
			
			int iScore = levelControl.GetComponent<ranking>().GetPlayerScore() + iPlacePoint;
			int iOldHighScore = ACPrefsManager.GetScore(currentlyLoadedLevel);
			bool bTopScore = false;
			if( iScore > iOldHighScore ) {
				ACPrefsManager.SetScore(currentlyLoadedLevel,iScore);
				bTopScore = true;
			}
			
			ACPrefsManager.IncrementScore( iScore );
			ACPrefsManager.IncrementBonusBucks( Mathf.FloorToInt(iScore/1000.0f) ); // for every 1000 points, award 1 bonus buck
	
			bool bFirstPlace = false;
			int iNextLevel = currentlyLoadedLevel + 1;
			// bFirstPlace is true only when a first-place finish newly unlocks the next level.
			if( rankScript.GetPlayerPosition() == 1 && !ACPrefsManager.IsLevelUnlocked(iNextLevel) ) {
				ACPrefsManager.SetLevelUnlocked(iNextLevel,true);
				bFirstPlace = true;
			}
			
			gameOverlayObject.SetPauseMode(true);
			gameOverlayObject.pauseButtons.ShowWin( iScore, iOldHighScore, ACPrefsManager.GetScore(), bTopScore,bFirstPlace );
			
			if( !ACPrefsManager.GetRemoveAds() ) {
				gameOverlayObject.pauseButtons.HideButtonsOnAd();
				needShowPauseButtons = true;
				showPauseButtonsTime = Time.realtimeSinceStartup + 5.0f;
			}
		}
	}
		
	public void playAudioClipNonLoop( AudioClip clip ) {
		if( clip != null ) {
			m_AudioSourceNonLoop.clip = clip;
			m_AudioSourceNonLoop.Play();
		}
	}
	
	public void ShowPauseButtons() {
		gameOverlayObject.pauseButtons.ShowButtonsOnAd();
	}
		
	public void GameOver()
	{
		// Runs on every GUI event while the game-over screen is up. Left returns to scene 0; right
		// loads through the right button's LoadSelectedLevel.
		Time.timeScale = 0;
		
		if( gameOverlayObject.pauseButtons.leftButton.IsClicked() ) {
			Time.timeScale = 1;
			loadLevel = 0;
			Globals.hideAds();
		}
		
		if( gameOverlayObject.pauseButtons.rightButton.IsClicked() ) {
			Time.timeScale = 1;
			loadLevel = 1;
			buttonTriggered = 3;
			Globals.hideAds();
		}
	}
	
	public void raceOver()
	{
		// Left loads through the left button and middle returns to scene 0. Right stores the next
		// level as selectedLevel first, so level 4 moves on to 5.
		Time.timeScale = 0;
		
		if( gameOverlayObject.pauseButtons.leftButton.IsClicked() ) {
			Time.timeScale = 1;
			loadLevel = 1;
			buttonTriggered = 1;
			Globals.hideAds();
		}
		
		if( gameOverlayObject.pauseButtons.middleButton.IsClicked() ) {
			Time.timeScale = 1;
			loadLevel = 0;
			Globals.hideAds();
		}
		
		if( gameOverlayObject.pauseButtons.rightButton.IsClicked() ) {
			Time.timeScale = 1;
			PlayerPrefs.SetInt("selectedLevel",currentlyLoadedLevel+1);
			loadLevel = 1;
			buttonTriggered = 3;
			Globals.hideAds();
		}
	}
	
	public bool IsGameOver() {
		return (triggeredWinDelay || displayRaceOver || m_bDisplayGameOver);
	}
	
	public void OnPlayerDeath() {
		// Each call restarts the countdown from the full deathTime.
		curDeathTime = deathTime;
	}
	
	public bool IsActive() {
		return display;
	}
}
