/*
 * Turns main menu mouse input into mode changes, saved options and level loads. Clicks are raycast
 * from Camera.main against every collider, and a click counts only when press and release land on
 * the same Button-tagged collider on the camera's side. Update sends each click to the handler for
 * the current mode, and a press on a Slider-tagged handle in OPTIONS sets _held so CheckOptions
 * runs every frame until release. Mode and Levels are read by MainMenuCamera to aim and place the
 * camera.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour {
    
    public enum MainMenuMode { TITLE, OPTIONS, ABOUT, LEVELS1, LEVELS2, LEVELS3, LEVELS4 };
    
    private MainMenuMode _mode;
    private bool _levels;
 	/// <summary>
 	/// Shared by every handler: the latest raycast stored here is what each Check method reads by
 	/// collider name.
 	/// </summary>
 	private RaycastHit _hit;
    private Transform _camTransform;
    private MenuSlider _musicLevel;
    private MenuSlider _sfxLevel;
    /// <summary>
    /// Name of the button under the press, kept until the release.
    /// </summary>
    private string _buttonClickedOn;
    private bool _held;
 
 	public MainMenuMode Mode {
 		get { return _mode; }
 	}
 	
 	public bool Levels {
 		get { return _levels; }
 	}
 	
 	public RaycastHit Hit {
 		get { return _hit; }
 	}
 
 	void Start() {
        if(!SaveManager.SavesExist ()) {
            SaveManager.InitializeSaves();
        }
		_camTransform = transform.FindChild ("MenuCamera").FindChild ("MenuCam").transform;
		_musicLevel = GameObject.Find ("MusicSliderHandle").GetComponent<MenuSlider> ();
		_sfxLevel = GameObject.Find ("SfxSliderHandle").GetComponent<MenuSlider> ();
 		_mode = MainMenuMode.TITLE;
 		_levels = false;
        _held = false;
        _buttonClickedOn = null;
 	}
 	
	void Update () {
		// CheckClick runs every frame before _held is tested, so press and release are always
		// tracked; CheckHold is reached only when no click fired, which includes the press frame,
		// since CheckClick can only return true on release.
		if (CheckClick() && !_held)
        {
			switch(_mode) {
				
			case (MainMenuMode.TITLE):
				CheckTitle ();
				break;

			case (MainMenuMode.OPTIONS):
                CheckOptions();
				break;

			case (MainMenuMode.ABOUT):
				CheckCredits ();
				break;
			
			case (MainMenuMode.LEVELS1):
			case (MainMenuMode.LEVELS2):
			case (MainMenuMode.LEVELS3):
			case (MainMenuMode.LEVELS4):
				CheckLevelSelect ();
				break;
			}
		} else if (CheckHold() && !_held) {
            if(_mode == MainMenuMode.OPTIONS) {
                _held = true;
                CheckOptions();
            }
        } else if (_held) {
            CheckOptions();
        }
	}

    /**
    * Checks if a slider handle was clicked.
    * If it is _held is set and the slider should be moving.
    */
    public bool CheckHold() {
        bool click = false;
        if(Input.GetMouseButtonDown(0) && !_held) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out _hit, Mathf.Infinity);
            if(_hit.collider != null && _hit.collider.CompareTag("Slider") && CheckRelativePos(_hit.collider.transform)){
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
    * Checks if a MouseButton was clicked.
    * Returns false if not.
    */
    public bool CheckClick()
	{
		Ray ray;
		bool click = false;
		if (Input.GetMouseButtonDown (0))
		{
       		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        	Physics.Raycast(ray, out _hit, Mathf.Infinity);
        	// A hit counts only if the camera lies on the button's local negative-z side, per
        	// CheckRelativePos.
        	if (_hit.collider != null && _hit.collider.gameObject.CompareTag ("Button") && CheckRelativePos(_hit.collider.transform ))
			{
				_buttonClickedOn = _hit.collider.name;
			}
		}
   		if (Input.GetMouseButtonUp(0))
		{
      		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        	Physics.Raycast(ray, out _hit, Mathf.Infinity);
        	// Example: press on PlayBtn, release on OptionsBtn, and the names differ, so no click;
        	// _buttonClickedOn is cleared either way.
        	if (_hit.collider != null && _hit.collider.gameObject.CompareTag ("Button") && CheckRelativePos(_hit.collider.transform ) && _hit.collider.name == _buttonClickedOn)
			{
        		click = true;
			}
			_buttonClickedOn = null;
		}
  		return click;
 	}
 	/**
 	* Checks what the player clicked on from the MAIN MENU.
 	* Starts correct function for that action.
 	*/
 	private void CheckTitle() {
 		switch(_hit.collider.name) {
					
		case("PlayBtn"):
			// Setting _levels sends the camera to the level selection area.
			_levels = true;
 			_mode = MainMenuMode.LEVELS1;
			break;
			
		case("OptionsBtn"):
 			_mode = MainMenuMode.OPTIONS;
			break;
			
		case("AboutBtn"):
 			_mode = MainMenuMode.ABOUT;
			break;

		case("QuitBtn"):
			Application.Quit ();
			break;
		}
		// The click sound plays for every name reaching here, matched or not.
		MenuAudioManager.PlayButtonClick ();
 	}
 	
 	/**
 	* Checks what the player clicked on from the OPTIONS MENU.
 	* Starts correct function for that action.
 	*/
	private void CheckOptions() {
		switch(_hit.collider.name) {
		case("BackBtn"):
            SaveManager.SaveOptions();
 			_mode = MainMenuMode.TITLE;
			break;
			
            // Each of these branches passes all four settings, re-reading the saved values so only
            // one of them changes.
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
			case("UnlockAllBtn"):
				SaveManager.UnlockAll();
				break;
                
            case ("ResetGameBtn"):
                SaveManager.ResetSave();
                // Reloading the active scene starts the scene's components again against the reset
                // save.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;
		
		default:
			break;
		}
		// Slider drags skip the click sound, since CheckOptions runs every frame while a handle is
		// held.
		if(_hit.collider.name != "MusicSliderHandle" && _hit.collider.name != "SfxSliderHandle")
			MenuAudioManager.PlayButtonClick ();
	}

 	/**
 	* Checks what the player clicked on from the CREDITS MENU.
 	* Starts correct function for that action.
 	*/
	private void CheckCredits() {
		switch(_hit.collider.name) {
					
		case("BackBtn"):
			_mode = MainMenuMode.TITLE;
			break;
		}
		MenuAudioManager.PlayButtonClick ();
	}
 	
 	/**
 	* Checks what the player clicked on from the LEVEL SELECTION MENU.
 	* Starts correct function for that action.
 	*/
	private void CheckLevelSelect() {
		switch(_hit.collider.name) {

        case ("NextBtn"):
                // Paging stops at the ends: NextBtn is ignored on LEVELS4 and BackBtn on LEVELS1.
                if (_mode != MainMenuMode.LEVELS4) {
                    NextLevelSet();
                }
                break;
            case ("BackBtn"):
                if (_mode != MainMenuMode.LEVELS1) {
                    PreviousLevelSet();
                }
                break;

            case ("LevelBtn"):
                _hit.collider.gameObject.GetComponent<LevelButton>().LoadLevel();
                break;
            case ("TitleBtn"):
                // TitleBtn is ignored on LEVELS4, so the title is reached from pages 1 to 3 only.
                if (_mode != MainMenuMode.LEVELS4) {
                    _mode = MainMenuMode.TITLE;
                    _levels = false;
                }
                break;
		
		
		default:
			break;
		}
		// LevelBtn is excluded because LevelButton.LoadLevel plays the click itself, and only when
		// the level is unlocked.
		if (_hit.collider.name != "LevelBtn")
			MenuAudioManager.PlayButtonClick ();
	}

	/**
	* Switch mode to the next set of level buttons.
	*/
	private void NextLevelSet() {
		// LEVELS4 has no case, so the mode stays put there.
		switch(_mode) {
			
		case(MainMenuMode.LEVELS1):
			_mode = MainMenuMode.LEVELS2;
			break;
		case(MainMenuMode.LEVELS2):
			_mode = MainMenuMode.LEVELS3;
			break;
		case(MainMenuMode.LEVELS3):
			_mode = MainMenuMode.LEVELS4;
			break;
		}
	}
	
	/**
	* Switch mode to the previous set of level buttons.
	*/
	private void PreviousLevelSet() {
		switch(_mode) {
			
		case(MainMenuMode.LEVELS2):
			_mode = MainMenuMode.LEVELS1;
			break;
		case(MainMenuMode.LEVELS3):
			_mode = MainMenuMode.LEVELS2;
			break;
		case(MainMenuMode.LEVELS4):
			_mode = MainMenuMode.LEVELS3;
			break;
		}
	}

	/**
	* Returns true if specified button is on the camera side of the menu.
	*/
	private bool CheckRelativePos(Transform button) {
		// The camera's position in the button's local space has negative z when it is on the
		// button's -z side, the side treated here as the front.
		if (button.InverseTransformPoint (_camTransform.position).z < 0) {
			return true;
		}else
			return false;
	}
}
