/*
 * Turns and slides the main menu camera toward the view for the MainMenuManager's current mode,
 * easing a tenth of the remaining rotation and position each frame.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour {

	private MainMenuManager _manager;
	private Quaternion _targetRot;
	/// <summary>
	/// These hold Euler angles, not positions, except LEVELS, which is the world position of the
	/// LevelSelection object.
	/// </summary>
	private Vector3 TITLE;
	private Vector3 ABOUT;
	private Vector3 OPTIONS;
	private Vector3 LEVELS;
	private Vector3 BACK;
	private int _levelSet;

	
	// Use this for initialization
	void Start () {
		TITLE = new Vector3 (0, 0, 0);
		ABOUT = new Vector3 (0, 90, 0);
		OPTIONS = new Vector3 (0, 270, 0);
		BACK = new Vector3 (0, 180, 0);
		LEVELS = GameObject.Find ("LevelSelection").transform.position;
		_manager = GameObject.Find ("MainMenuManager").GetComponent<MainMenuManager> ();
		_targetRot = Quaternion.Euler (TITLE);
	}

	// Update is called once per frame
	void Update () {
		transform.rotation = Quaternion.Lerp(transform.rotation, _targetRot, 0.1f);
		// Levels decides position: the camera slides to the level selection area while it is true
		// and back to the world origin otherwise.
		if (_manager.Levels) {
			transform.position = Vector3.Lerp (transform.position, LEVELS, 0.1f);
		} else {
			transform.position = Vector3.Lerp (transform.position, Vector3.zero, 0.1f);
		}
		// Level pages reuse the menu headings: LEVELS1 faces 0°, LEVELS2 270°, LEVELS3 180° and
		// LEVELS4 90°, matching TITLE, OPTIONS, the back view and ABOUT.
		switch (_manager.Mode) {

		case(MainMenuManager.MainMenuMode.TITLE):
			if(_targetRot.eulerAngles != TITLE)
				_targetRot = Quaternion.Euler(TITLE);
			break;
		
		case(MainMenuManager.MainMenuMode.LEVELS1):
			if(_targetRot.eulerAngles != TITLE)
				_targetRot = Quaternion.Euler(TITLE);
			break;
		
		case(MainMenuManager.MainMenuMode.ABOUT):
			if(_targetRot.eulerAngles != ABOUT)
				_targetRot = Quaternion.Euler(ABOUT);
			break;
			
		case(MainMenuManager.MainMenuMode.OPTIONS):
			if(_targetRot.eulerAngles != OPTIONS)
				_targetRot = Quaternion.Euler(OPTIONS);
			break;
			
		case(MainMenuManager.MainMenuMode.LEVELS2):
			if(_targetRot.eulerAngles != OPTIONS)
				_targetRot = Quaternion.Euler(OPTIONS);
			break;
			
		case(MainMenuManager.MainMenuMode.LEVELS3):
			if(_targetRot.eulerAngles != BACK)
				_targetRot = Quaternion.Euler(BACK);
			break;
			
		case(MainMenuManager.MainMenuMode.LEVELS4):
			if(_targetRot.eulerAngles != ABOUT)
				_targetRot = Quaternion.Euler(ABOUT);
			break;
		}
	}
}
