/*
 * Drives the win screen. When the level manager reports a win while the selection manager is
 * disabled, it shows the move count once and waits the manager's waitTime plus a frame. Once the
 * menu camera has moved, it fills the star cubes one after another, up to the star count. The star
 * requirement labels are set at start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WinMenuManager : MonoBehaviour {

	//texts
	private Text _scoreDisplay;
	private StarCubeBehavior _cube1, _cube2, _cube3;
	//other
	private bool _won, _filling, _filled;
	//managers
	private LevelManager _manager;
	private SelectionManager _selection;
	private InGameMenuCamera _cam;
	private StarRequirements _requirements;

	void Start() {
		_scoreDisplay = GameObject.Find("ScoreDisplay").GetComponent<Text>();
		_manager = GameObject.Find("GameManager").GetComponent<LevelManager>();
		_selection = GameObject.Find("GameManager").GetComponent<SelectionManager>();
		_cam = GameObject.Find("MenuCamHolder").GetComponent<InGameMenuCamera>();
		_requirements = GameObject.Find("StarRequirements").GetComponent<StarRequirements>();
		//star cubes
		_cube1 = GameObject.Find("Cube1_filled").GetComponent<StarCubeBehavior>();
		_cube2 = GameObject.Find("Cube2_filled").GetComponent<StarCubeBehavior>();
		_cube3 = GameObject.Find("Cube3_filled").GetComponent<StarCubeBehavior>();
		//bools
		_won = false;
		_filling = false;
		_filled = false;
		SetCubeRequirements();
	}

	void Update() {
		// Because _won latches, the win is handled only once.
		if(_manager.Win && !_won && !_selection.enabled) {
			_won = true;
			_scoreDisplay.text = "Moves: " + _manager.Moves.ToString();
			StartCoroutine(WaitForCam());
		}
		//filling the cubes
		if(_filling && !_filled && _cam.Moved) {
			//fill cubes in order according to star count
			if(_manager.Stars > 0 && !_cube1.Done) {
				_cube1.Fill();
			} else if(_manager.Stars > 1 && !_cube2.Done) {
				_cube2.Fill();
			} else if(_manager.Stars > 2 && !_cube3.Done) {
				_cube3.Fill();
			} else {
				_filled = true;
			}
		}
	}

	private void SetCubeRequirements() {
		Text req1 = GameObject.Find("Req1Display").GetComponent<Text>();
		Text req2 = GameObject.Find("Req2Display").GetComponent<Text>();
		Text req3 = GameObject.Find("Req3Display").GetComponent<Text>();
		req1.text = _requirements.reqFor1.ToString();
		req2.text = _requirements.reqFor2.ToString();
		req3.text = _requirements.reqFor3.ToString();
	}

	private IEnumerator WaitForCam() {
		//wait for camera to finish
		yield return new WaitForSeconds(_manager.waitTime);
		yield return null;
		//show how many stars for completion
		_filling = true;
	}
	
}
