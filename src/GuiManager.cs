/*
 * Fades the in-game HUD (reset, undo and main-menu buttons, move counter, level number) out when
 * the menu manager's state leaves PLAY, and back in when it returns. Update spots a change by
 * comparing against last frame's state and raises a fade flag. Fade then steps the alpha each
 * frame until it clamps and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiManager : MonoBehaviour {

	public float fadeSpeed = 0.6f;
	private Image _resetBtn, _undoBtn, _pauseBtn;
	private Text _moveCounter, _levelNum;
	private InGameMenuManager _manager;
	private bool _fadeIn, _fadeOut;
	private InGameMenuManager.MenuState _lastState;
	
	void Start() {
		_resetBtn = this.transform.FindChild("ResetBtn").GetComponent<Image>();
		_undoBtn = this.transform.FindChild("UndoBtn").GetComponent<Image>();
		_pauseBtn = this.transform.FindChild("MainMenuBtn").GetComponent<Image>();
		_moveCounter = this.transform.FindChild("MoveCounter").GetComponent<Text>();
		_levelNum = this.transform.FindChild("LevelNum").GetComponent<Text>();
		_manager = GameObject.Find("GameManager").GetComponent<InGameMenuManager>();
		_fadeIn = false;
		_fadeOut = false;
		_lastState = InGameMenuManager.MenuState.PLAY;
	}

	void Update() {
		//positive edge of moving stuff
		if(_manager.State != _lastState) {
			if(_manager.State == InGameMenuManager.MenuState.PLAY) {
				// _fadeOut is left as is, and Fade checks it first, so an unfinished fade-out
				// completes before the fade-in begins.
				_fadeIn = true;
			} else if(!_fadeOut) {
				_fadeOut = true;
				_fadeIn = false;
			}
		}
		//Lerp of moving stuff
		if(_fadeOut || _fadeIn) {
			Fade();
		}
		_lastState = _manager.State;
	}

	void Fade() {
		// The pause button's colour is the source for all five elements, so they also take its
		// RGB. At fadeSpeed 0.6 a full fade lasts about 1.7 s.
		Color fadeColor = _pauseBtn.color;
		if(_fadeOut) {
			fadeColor.a -= fadeSpeed * Time.deltaTime;
			//clamp
			if(fadeColor.a <= 0.0f) {
				fadeColor.a = 0.0f;
				_fadeOut = false;
			}
		}
		else if(_fadeIn) {
			fadeColor.a += fadeSpeed * Time.deltaTime;
			//clamp
			if(fadeColor.a >= 1.0f) {
				fadeColor.a = 1.0f;
				_fadeIn = false;
			}
		}
		_resetBtn.color = fadeColor;
		_undoBtn.color = fadeColor;
		_pauseBtn.color = fadeColor;
		_moveCounter.color = fadeColor;
		_levelNum.color = fadeColor;
	}

}
