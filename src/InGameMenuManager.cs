using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameMenuManager : MonoBehaviour {
	
	public enum MenuState { PLAY, PAUSE, OPTIONS, WIN };
	public float resumeWait = 1f;
	public static LayerMask MenuMask;

	private MenuState _state;
	private LevelManager _levelManager;
	private GuiManager _guiManager;
	private Camera _menuCam;
	private ButtonMouseOver _mouseOver;
	private RaycastHit _hit;
	private MenuSlider _musicLevel;
	private MenuSlider _sfxLevel;
	private string _buttonClickedOn;
	private bool _held;
	
	public MenuState State {
		get { return _state; }
	}
	
	
	void Start () {
		// Check and initialize saves
		if (!SaveManager.SavesExist ()) {
			SaveManager.InitializeSaves();
		}
		_levelManager = GetComponent<LevelManager> ();
		_menuCam = GameObject.Find ("MenuCam").GetComponent<Camera> ();
		_mouseOver = _menuCam.gameObject.GetComponent<ButtonMouseOver> ();
		_mouseOver.enabled = false;
		_musicLevel = GameObject.Find ("MusicSliderHandle").GetComponent<MenuSlider> ();
		_sfxLevel = GameObject.Find ("SfxSliderHandle").GetComponent<MenuSlider> ();
		// Shifts the layer index into a bitmask; the raycasts below only hit colliders on the
		// "Menu" layer.
		MenuMask = 1 << LayerMask.NameToLayer("Menu");
		_state = MenuState.PLAY;
		_held = false;
		_buttonClickedOn = null;

	}
	
	void Update () {
		if (_state != MenuState.PLAY) {
				// A press is checked as a click first, and only then as a grab on a slider handle;
				// once a handle is held, the options menu keeps receiving the hit on each frame.
				if (CheckClick () && !_held) {
						CheckButton ();
				} else if (CheckHold () && !_held) {
						if (_state == MenuState.OPTIONS) {
								_held = true;
								CheckOptionsButtons ();
						}
				} else if (_held) {
						CheckOptionsButtons ();
				}
		}
	}

	/**
	 * Returns true if mouse was clicked, also sets _hit.
	 */
	private bool CheckClick() {
		Ray ray;
		bool click = false;
		if (Input.GetMouseButtonDown (0)) {
			ray = _menuCam.ScreenPointToRay(Input.mousePosition);
			Physics.Raycast(ray, out _hit, Mathf.Infinity, MenuMask);
			if (_hit.collider != null && _hit.collider.CompareTag("Button")) {
				_buttonClickedOn = _hit.collider.name;
			}
		} else if (Input.GetMouseButtonUp (0)) {
			ray = _menuCam.ScreenPointToRay(Input.mousePosition);
			Physics.Raycast(ray, out _hit, Mathf.Infinity, MenuMask);
			// A click counts only if the press and the release both land on the same button name,
			// so dragging off a button cancels it.
			if (_hit.collider != null && _hit.collider.CompareTag("Button") && _hit.collider.name == _buttonClickedOn)
				click = true;
			_buttonClickedOn = null;
		}
		return click;
	}

	/**
	 * Returns true if a slider handle is clicked.
	 * Also checks if _held is true, which means a slider handle is being held.
	 */
	public bool CheckHold() {
    	bool click = false;
    	if(Input.GetMouseButtonDown(0) && !_held) {
        	Ray ray = _menuCam.ScreenPointToRay(Input.mousePosition);
        	// This ray uses no layer mask, unlike the click ray, so every collider can block it.
        	Physics.Raycast(ray, out _hit, Mathf.Infinity);
        	if(_hit.collider != null && _hit.collider.gameObject.CompareTag("Slider") && CheckRelativePos(_hit.collider.transform)){
        		click = true;
        	}
        } else if (!Input.GetMouseButton(0) && _held) {
        	_held = false;
        } else if (Input.GetMouseButton(0) && !_held && _hit.collider != null && _hit.collider.name != _buttonClickedOn) {
			_buttonClickedOn = null;
		}
    	return click;
    }
	/**
	 * Checks which menu is open and sends the click to the correct menu's checking function.
	 */
	private void CheckButton() {
		switch (_state) {

		case (MenuState.WIN):
			CheckWinButtons ();
			break;
		
		case (MenuState.PAUSE):
			CheckPauseButtons();
			break;

		case (MenuState.OPTIONS):
			CheckOptionsButtons();
			break;
		}
	}

	/**
	 * Checks and acts on button pressed from the Win Menu.
	 */
	private void CheckWinButtons() {
		switch(_hit.collider.name) {
			
		case ("NextBtn"):
			// On the last scene in the build, Next wraps around to scene 0.
			if(SceneManager.GetActiveScene().buildIndex + 1 > SceneManager.sceneCountInBuildSettings - 1)
				SceneManager.LoadScene(0);
			else
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
			break;
			
		case ("ResetBtn"):
			_levelManager.Reset();
			break;
			
		case ("MenuBtn"):
			_levelManager.MainMenu();
			break;
			
		default:
			break;
		}
		MenuAudioManager.PlayButtonClick ();
	}

	/**
	 * Checks and acts on button pressed from the Pause Menu.
	 */
	private void CheckPauseButtons() {
		switch(_hit.collider.name) {

		case ("ResumeBtn"):
			Resume();
			break;
		
		case ("ResetBtn"):
			_levelManager.Reset();
			break;
			
		case ("MenuBtn"):
			_levelManager.MainMenu();
			break;
			
		case ("OptionsBtn"):
			Options();
			break;

		default:
			break;
		}
		MenuAudioManager.PlayButtonClick ();
	}

	/**
	 * Checks and acts on button pressed from the Options Menu.
	 */
	private void CheckOptionsButtons() {
		switch(_hit.collider.name) {
		case ("BackBtn"):
			SaveManager.SaveOptions();
			Pause ();
			break;
		
		case ("MusicSliderHandle"):
			_musicLevel.MoveSlider();
			SaveManager.SaveOptions(SaveManager.IsMusicOn(), SaveManager.IsSfxOn(), _musicLevel.SliderAmnt, SaveManager.GetSfxVolume());
			break;
		
		case ("SfxSliderHandle"):
			_sfxLevel.MoveSlider();
			SaveManager.SaveOptions(SaveManager.IsMusicOn(), SaveManager.IsSfxOn(), SaveManager.GetMusicVolume(), _sfxLevel.SliderAmnt);
			break;
		
		case ("MusicBtn"):
			SaveManager.SaveOptions(!SaveManager.IsMusicOn(), SaveManager.IsSfxOn(), SaveManager.GetMusicVolume(), SaveManager.GetSfxVolume());
			break;
		
		case ("SfxBtn"):
			SaveManager.SaveOptions(SaveManager.IsMusicOn(), !SaveManager.IsSfxOn(), SaveManager.GetMusicVolume(), SaveManager.GetSfxVolume());
			break;
		
		default:
			break;
		}
		// Slider drags call this every frame, so the click sound is skipped for the handles to
		// avoid repeating it.
		if(_hit.collider.name != "MusicSliderHandle" && _hit.collider.name != "SfxSliderHandle")
			MenuAudioManager.PlayButtonClick ();
	}

	/**
	 * Enables for mouse over checking and sets state to PAUSE.
	 */
	public void Pause() {
		_state = MenuState.PAUSE;
		_mouseOver.enabled = true;
	}

	/**
	 * Enables mouse over checking and sets state to WIN.
	 */
	public void Win() {
			_mouseOver.enabled = true;
			_state = MenuState.WIN;
	}

	/**
	 * Sets state to OPTIONS.
	 */
	private void Options() {
		_state = MenuState.OPTIONS;
	}

	/**
	 * Invokes Resume after delay found in manager.
	 */
	private void Play() {
		// Waits resumeWait seconds before Resume, leaving time for the camera to move back.
		Invoke ("Resume", resumeWait);
	}

	/**
	 * Resumes game, sets state to PLAY and disables mouse over.
	 */
	private void Resume() {
		_state = MenuState.PLAY;
		_levelManager.Resume ();
		_mouseOver.enabled = false;
	}

	/**
	 * Returns true if specified button is on camera side of menu.
	 */
	private bool CheckRelativePos(Transform button) {
		// A negative local z means the camera is in front of the button's face, so buttons seen
		// from the back of the menu are ignored.
		if (button.InverseTransformPoint (_menuCam.gameObject.transform.position).z < 0) {
			return true;
		}else
			return false;
	}
}
