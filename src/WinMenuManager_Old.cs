using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Slides the win menu in and handles its buttons once the level is won.
/// </summary>
public class WinMenuManager_Old : MonoBehaviour
{
    public static LayerMask UILayer = 1;

    private Camera _uiCam;

    private LevelManager _manager;

    // first object hit in scene
    private RaycastHit _hit;
    // detect first mouse down so when you win, you have to click twice to activate the new selection on the menu
    // to prevent buttons from activating on the menu accidentally
    private bool _firstDown;
    private GameObject _counter;
    private TextMesh _score;

    void Start()
    {
        // Replaces the default value 1 with the mask bit of the "UI" layer.
        UILayer = 1 << LayerMask.NameToLayer("UI");

        _firstDown = false;

        _uiCam = GameObject.Find("GuiCam").GetComponent<Camera>();

        _manager = GameObject.Find("GameManager").GetComponent<LevelManager>();

        _counter = GameObject.Find("UI"); // gui element that displays moves

        _score = GameObject.Find("Moves").GetComponent<TextMesh>();
    }

    void Update()
    {
        if (_manager.Win)
        {
            // show menu
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, 0.1f);

            //////////////
            // WIN MENU PREP
            ////////////
            if (!_firstDown)
            {
                WinMenuPrep();
            }

            ////////////////
            // WIN MENU SELECTION
            /////////////

            if (CheckClick() && _firstDown)
            {
                switch (_hit.collider.name)
                {
                    case "MainMenuBtn":
                        SceneManager.LoadScene(0);
                        break;

                    case "NextLevelBtn":
                        // After the last scene in build settings, Next wraps back to the main menu
                        // at index 0.
                        if (SceneManager.GetActiveScene().buildIndex + 1 > SceneManager.sceneCountInBuildSettings - 1)
                            SceneManager.LoadScene(0);
                        else
                            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

                        break;

                    case "ResetBtn":
                        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                        break;
                }
            }
        }
    }

    // hit detection for menu
    bool CheckClick()
    {
        // Acts on mouse release, so the press that set _firstDown cannot also trigger a button in
        // the same click.
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = _uiCam.ScreenPointToRay(Input.mousePosition);
            // The result is not checked; a miss clears _hit, so the collider check below tells
            // whether a button was hit.
            Physics.Raycast(ray, out _hit, Mathf.Infinity, UILayer);

            if (_hit.collider != null) { return true; }
            else return false;
        }
        else
            return false;
    }

    // the dreaded first mouse down
    void WinMenuPrep()
    {
        // Runs every frame until the first press, keeping the move text current until then.
        if (Input.GetMouseButtonDown(0))
        {
            _firstDown = true;
        }

        // Hides the in-game move counter while the win menu is shown.
        if (_counter.activeInHierarchy)
            _counter.SetActive(false);

        _score.text = "Moves: " + _manager.Moves;
    }
}
