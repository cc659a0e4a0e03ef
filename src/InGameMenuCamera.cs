/*
 * Eases this camera each frame toward a target local position and rotation chosen from the
 * InGameMenuManager's menu state, and reports through Moved when the position has settled. Update
 * moves first, then retargets only when the state differs from the last one handled, then measures
 * the remaining distance, so Moved reflects this frame's step.
 */
using UnityEngine;

public class InGameMenuCamera : MonoBehaviour {

	private bool _moved;
	private InGameMenuManager _manager;
	private Vector3 _moveTo;
	private Quaternion _rotateTo;
	private InGameMenuManager.MenuState _lastState;
	
	public bool Moved {
		get { return _moved; }
	}

	void Start () {
		_manager = GameObject.Find ("GameManager").GetComponent<InGameMenuManager> ();
		// Seeding _lastState from the manager keeps CheckState from running until the state
		// changes.
		_lastState = _manager.State;
		_moveTo = transform.localPosition;
		_rotateTo = Quaternion.identity;
	}
	
	void Update () {
		MoveCam ();
		if (_lastState != _manager.State) {
			CheckState ();
		}
		CheckDistance();
	}

	/**
	 * Moves camera and rotation to correct position/rotation.
	 */
	private void MoveCam() {
		// Each frame covers a tenth of the remaining gap, so the ease is per frame: a 12-unit
		// climb leaves 10.8 after one frame and under 0.01 after 68.
		transform.localPosition = Vector3.Lerp(transform.localPosition, _moveTo, .1f);
		transform.localRotation = Quaternion.Lerp(transform.localRotation, _rotateTo, .1f);
	}

	/**
	 * Sets Camera position/rotation for current menu.
	 */
	private void CheckState() {
		switch (_manager.State) {

		case (InGameMenuManager.MenuState.PLAY):
			_moveTo = new Vector3 (transform.localPosition.x, 0, transform.localPosition.z);
			_lastState = InGameMenuManager.MenuState.PLAY;
			break;

		case (InGameMenuManager.MenuState.WIN):
			// Snaps to the origin unless x is already 0, then targets y = 12 above that point.
			if (transform.localPosition.x != 0) {
				transform.localPosition = new Vector3 (0, 0, 0);
			}
			_moveTo = new Vector3 (transform.localPosition.x, 12, transform.localPosition.z);
			_lastState = InGameMenuManager.MenuState.WIN;
			break;
		
		case (InGameMenuManager.MenuState.PAUSE):
			if (transform.localPosition.x != 10) {
				transform.localPosition = new Vector3 (10, 0, 0);
			}
			_moveTo = new Vector3 (transform.localPosition.x, 12, transform.localPosition.z); 
			_rotateTo = Quaternion.identity;
			_lastState = InGameMenuManager.MenuState.PAUSE;
			break;

		case (InGameMenuManager.MenuState.OPTIONS):
			// OPTIONS only turns the camera; the position target stays as it was.
			_rotateTo = Quaternion.Euler(0f, 270f, 0f);
			_lastState = InGameMenuManager.MenuState.OPTIONS;
			break;
		}
	}

	/**
	 * Sets _moved if camera is at its target.
	 */
	private void CheckDistance() {
		// Only position is tested, so a rotation still easing toward _rotateTo does not affect
		// Moved.
		if ((_moveTo - transform.localPosition).magnitude < .01f) {
			_moved = true;
		} else if (_moved) {
			_moved = false;
		}
	}
}
