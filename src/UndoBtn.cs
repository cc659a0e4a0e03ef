using UnityEngine;

/// <summary>
/// Clicking this collider undoes the last move through the GameManager's UndoTracker.
/// </summary>
public class UndoBtn : MonoBehaviour
{

    private void OnMouseDown()
    {
        GameObject.Find("GameManager").GetComponent<UndoTracker>().Undo();
    }
}
