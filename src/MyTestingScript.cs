/*
 * Diagnostic component that, starting two seconds after Start and then every five seconds, looks
 * up the level's scene objects and logs their names: the life setter, pause menu, overlay,
 * ranking, waypoints, and the computer car with its enemy script. Lookups go either by type or by
 * the "level control" and "Waypoints" tags, and every lookup is repeated on each tick. The fields
 * only hold the latest results for logging.
 */
using UnityEngine;

public class MyTestingScript : MonoBehaviour 
{
	private LifeSetter lifeSetter;
	private pauseMenu thePauseMenu;
	private GameOverlayObject gameOverlay;
	private ranking levelControl;
	private GameObject waypointContainer;

	private pauseMenu pauseMenuObject;
	private ACEnemy enemyScript;
	private ranking rankScript;


	void Start () 
	{
		// checkObject is invoked by its name as a string, so renaming the method stops the repeats
		// without a compile error; the first call comes at 2 s and later calls every 5 s.
		InvokeRepeating("checkObject", 2f, 5f);
		Debug.Log ( " MyTestingScript \t Start");
	}
	
	void checkObject()
	{
		// A missing object makes its log line throw, which also skips the later steps for that
		// tick; the next repeat tries everything again.
		DebugObject_A();
		DebugObject_B();
		DebugObject_C();
	}


	void DebugObject_A()
	{
		Debug.Log ( "DebugObject_A Execute...");


		lifeSetter = FindObjectOfType(typeof (LifeSetter)) as LifeSetter;
		Debug.Log ( " <b> Testing-Stuff rnkng </b> 111 \t lifeSetter object : " + lifeSetter.gameObject.name );
		// The pause menu and the ranking are both read from the object tagged "level control",
		// which is found anew on each call.
		thePauseMenu = GameObject.FindWithTag ("level control").GetComponent<pauseMenu>();
		Debug.Log ( " <b> Testing-Stuff rnkng </b> 222 \t thePauseMenu object : " + thePauseMenu.name );
		gameOverlay = FindObjectOfType(typeof (GameOverlayObject))as GameOverlayObject;
		Debug.Log ( " <b> Testing-Stuff rnkng </b> 333 \t gameOverlay object : " + gameOverlay.name );
		levelControl = GameObject.FindWithTag ("level control").GetComponent<ranking>();
		Debug.Log ( " <b> Testing-Stuff rnkng </b> 444 \t levelControl object : " + levelControl.name );
		waypointContainer = GameObject.FindWithTag ("Waypoints"); 
		Debug.Log ( " <b> Testing-Stuff rnkng </b> 555 \t waypointContainer object : " + waypointContainer.name);
		// GetComponentsInChildren includes the container's own Transform, so the logged length is
		// the number of waypoints plus one.
		Transform[] potentialWaypoints = waypointContainer.GetComponentsInChildren<Transform>();
		Debug.Log ( " <b> Testing-Stuff rnkng </b> 666 \t potentialWaypoints[] Length : " + potentialWaypoints.Length);
	}

	void DebugObject_B()
	{
		GameObject levelControlObject = GameObject.FindWithTag ("level control");
		pauseMenuObject = levelControlObject.GetComponent< pauseMenu > ();
		Debug.Log ( " <b> Testing-Stuff AcCmpCntrl </b> 111 \t pauseMenuObject object : " + pauseMenuObject.name );

		ACComputerControl computerControl = FindObjectOfType(typeof(ACComputerControl)) as ACComputerControl;
		Debug.Log ( " <b> Testing-Stuff AcCmpCntrl </b> 222_aaa \t    Obj_B object : " + computerControl.gameObject.name );
		// The enemy script is searched on whichever ACComputerControl FindObjectOfType returns
		// first, and on that object's children.
		enemyScript = computerControl.gameObject.GetComponentInChildren< ACEnemy >();
		Debug.Log ( " <b> Testing-Stuff AcCmpCntrl </b> 222_bbb \t    enemyScript object : " +  enemyScript.name );
		// Found by type here, whereas DebugObject_A takes ranking from the tagged object, so the
		// two can differ if several exist.
		rankScript = FindObjectOfType(typeof(ranking)) as ranking;
		Debug.Log ( " <b> Testing-Stuff AcCmpCntrl </b> 333 \t rankScript object : " + rankScript.name);
	}

	void DebugObject_C()
	{
		// Repeats the tagged pause-menu lookup into a local variable, leaving the fields
		// untouched.
		pauseMenu pauseObject = GameObject.FindWithTag ("level control").GetComponent<pauseMenu>();
		Debug.Log ( " <b> Testing-Stuff AcInpt </b> 111 \t pauseObject_ object : " + pauseObject.name );
	}
}
