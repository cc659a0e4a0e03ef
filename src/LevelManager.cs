using UnityEngine;

using UnityEngine.SceneManagement;

/// <summary>
/// Counts a level's moves, sees it won, scores its stars, pauses it and leaves it.
/// </summary>
public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Seconds the win menu waits for the menu camera before it fills the star cubes.
    /// </summary>
    public float waitTime = 1f;

    private int _moves;
    private int _stars;
    private bool _win;

    private SelectionManager _selection;
    private InGameMenuManager _menuManager;
    private CameraOrbit _orbit;

    public int Moves {
        get { return _moves; }
    }
    public int Stars {
        get { return _stars; }
    }
    public bool Win {
        get { return _win; }
    }

    private void Start() {

        _selection = GetComponent<SelectionManager>();
        _menuManager = GetComponent<InGameMenuManager>();
        _orbit = Camera.main.transform.parent.GetComponent<CameraOrbit>();

    }

    private void Update() {

        if(!_win && CheckWin()) {

            _win = true;
            _menuManager.Win();
            InGameAudioManager.PlayWinSound();
            _orbit.ZoomOut();

        }
        else if(!_win && _menuManager.State == InGameMenuManager.MenuState.PLAY && Input.GetKeyDown(KeyCode.Escape)) {

            _menuManager.Pause();
            _selection.enabled = false;
            _orbit.ZoomOut();

        }

    }

    public void IncrementMoves() {

        _moves++;

    }

    public void CalculateStars() {

        StarRequirements requirements = GameObject.Find("StarRequirements").GetComponent<StarRequirements>();

        if(_moves <= requirements.reqFor3)
            _stars = 3;
        else if(_moves <= requirements.reqFor2)
            _stars = 2;
        else if(_moves <= requirements.reqFor1)
            _stars = 1;
        else
            _stars = 0;

    }

    // called by the menu once it is back to PLAY
    public void Resume() {

        _selection.enabled = true;
        _orbit.ZoomIn();

    }

    public void Reset() {

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    public void MainMenu() {

        SceneManager.LoadScene(0);

    }

    //every active block lies inside the target area
    private bool CheckWin() {

        Bounds target = GameObject.FindGameObjectWithTag("TargetArea").GetComponent<Renderer>().bounds;

        foreach(GameObject block in GameObject.FindGameObjectsWithTag("Block")) {

            Bounds bounds = block.GetComponent<Renderer>().bounds;

            if(!target.Contains(bounds.min) || !target.Contains(bounds.max))
                return false;

        }

        return true;

    }

}
