/*
 * Loads build index 0 when this object's collider is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuBtn : MonoBehaviour
{

    private void OnMouseDown()
    {
        SceneManager.LoadScene(0);
    }
}
