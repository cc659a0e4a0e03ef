/*
 * Rewrites the attached Text every frame with the LevelManager's current move count, e.g. "Moves:
 * 12".
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveDisplay : MonoBehaviour {

	private Text _text;
	private LevelManager _manager;

	void Start() {
		_text = this.GetComponent<Text>();
		_manager = GameObject.Find("GameManager").GetComponent<LevelManager>();
	}

	void Update() {
		_text.text = "Moves: " + _manager.Moves.ToString();
	}
	
}
