using UnityEngine;

/// <summary>
/// Goes on the menu camera and raycasts the "Menu" layer every frame for hover feedback on buttons.
/// </summary>
public class ButtonMouseOver : MonoBehaviour {

    private ButtonFeedback _buttonScript;

    private Camera _menuCam;
    private RaycastHit _hit;
    private LayerMask _menuMask;

    private void Start() {

        _menuCam = gameObject.GetComponent<Camera>();

        _buttonScript = null;

        _menuMask = 1 << LayerMask.NameToLayer("Menu");

    }

    private void Update() {

        CheckUnderMouse();

        CheckForButton();
        
    }

    //get info on what object is under the mouse
    private void CheckUnderMouse() {

        Ray ray = _menuCam.ScreenPointToRay(Input.mousePosition);

        Physics.Raycast(ray, out _hit, Mathf.Infinity, _menuMask);

    }

    //check if the object under the mouse is a button
    private void CheckForButton() {

        if(_hit.collider != null) {

            if(_hit.collider.CompareTag("Button") && CheckRelativePos(_hit.collider.transform)) {

                //if the script is not set yet set it and do the squash; otherwise check if it's on the same button
                if(_buttonScript == null && !Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0))
                    SquishButton(_hit.collider.gameObject);
                else if(_buttonScript != null && _buttonScript.gameObject.name != _hit.collider.gameObject.name)
                    UnsquishButton();

            }
            else if(_buttonScript != null) {

                UnsquishButton();

            }

        }
        else if(_buttonScript != null) {

            UnsquishButton();

        }

    }

    //get the script (if it hasn't already been saved) and squash the button
    private void SquishButton(GameObject button) {

        _buttonScript = button.GetComponent<ButtonFeedback>();

        // The sound plays only if Squish reports true, which lets subclasses suppress it.
        if(_buttonScript.Squish())
            MenuAudioManager.PlayButtonSquish();

    }

    //unsquash the squashed button and remove the script
    private void UnsquishButton() {

        _buttonScript.Unsquish();
        _buttonScript = null;

    }

    //check on what side of the button the object is on (return false if on visible side)
    private bool CheckRelativePos(Transform button) {

        // True only when the camera is behind the button's local z, which is the side the button
        // is seen from.
        if(button.InverseTransformPoint(transform.position).z < 0)
            return true;
        else
            return false;

    }

}
