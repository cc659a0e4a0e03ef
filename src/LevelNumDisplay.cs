/*
 * Shows "Level N" once at start, N being the active scene's build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelNumDisplay : MonoBehaviour {

	void Start() {
		this.GetComponent<Text>().text = "Level " + SceneManager.GetActiveScene().buildIndex.ToString();
	}
	
}
