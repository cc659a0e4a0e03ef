/*
 * Fills the pause screen's level label with the scene's build index once at start and refreshes
 * its move count from LevelManager on every frame the menu is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenuManager : MonoBehaviour {
	
	private Text _levelNum;
	private Text _moves;
	private LevelManager _levelManager;
	private InGameMenuManager _menuManager;
	
	
	// Use this for initialization
	void Start () {
		_levelNum = GameObject.Find ("PauseLevelDisplay").GetComponent<Text> ();
		_moves = GameObject.Find ("PauseMovesDisplay").GetComponent<Text> ();
		_levelManager = GameObject.Find ("GameManager").GetComponent<LevelManager> ();
		_menuManager = GameObject.Find ("GameManager").GetComponent<InGameMenuManager> ();
		_levelNum.text = SceneManager.GetActiveScene().buildIndex.ToString();
		_moves.text = "Moves: 0";
	}
	
	// Update is called once per frame
	void Update () {
		// Outside PAUSE the moves label keeps its last value.
		if (_menuManager.State == InGameMenuManager.MenuState.PAUSE) {
			_moves.text = ("Moves: " + _levelManager.Moves.ToString ());
		}
	}
}
