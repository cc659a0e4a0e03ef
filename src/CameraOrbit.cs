using UnityEngine;

/// <summary>
/// Orbits this holder transform around the target area; the camera itself is the first child and is
/// moved along its local z for zoom.
/// </summary>
public class CameraOrbit : MonoBehaviour {

    public float maxAngle = 80.0f;

    // * ---------- Zoom ---------- //
    public float zoomSpeed = 0.2f;

    private SelectionManager _selection;
    private Vector3 _holderOrigin;
    private Transform _cam;
    private bool _allowOrbit;
    private bool _zoomOut;
    private bool _zoomIn;
    private float _zoomAmnt;
    private Vector3 _origPos;
    private Vector3 _zoomedPos;

    private void Start() {

        // Depends on a scene object named exactly "GameManager" carrying a SelectionManager; Start
        // throws otherwise.
        _selection = GameObject.Find("GameManager").GetComponent<SelectionManager>();

        _cam = transform.GetChild(0);

        transform.position = GameObject.FindGameObjectWithTag("TargetArea").transform.position;

        _allowOrbit = true;

        _zoomIn = false;
        _zoomOut = false;
        _zoomAmnt = 1.0f;
        // _zoomedPos is the starting position pushed 20 units back on local z, so a zoom amount of
        // 1 is the normal view and 0 is fully zoomed out.
        _origPos = _zoomedPos = _cam.localPosition;
        _zoomedPos.z -= 20;

    }

    private void Update() {

        if(_allowOrbit) {

            if(Input.GetMouseButtonDown(0)) {

                // Captures the rotation once on press so each drag frame computes an absolute
                // target from this origin rather than accumulating.
                _holderOrigin = transform.localRotation.eulerAngles;

            }

            // Skips the press frame itself because MouseOrigin is only refreshed by
            // SelectionManager on that frame.
            if(!SelectionManager.BlockSelected && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)) {

                OrbitCam();

            }

        }
        else {
            // Zoom only runs while orbiting is disabled; ZoomIn re-enables orbiting when it
            // reaches 1.
            Zoom();
        }

    }

    private void OrbitCam() {

        //use the screen proportions to determine where the object should "turn" to based on the mouse position rather than a drag
        float xTurn = OrbitX();
        float yTurn = OrbitY();

        //set and then line interpolate the result as the new rotation
        Quaternion targetRot = Quaternion.Euler(new Vector3(_holderOrigin.x + xTurn, _holderOrigin.y + yTurn, _holderOrigin.z));

        // A fixed 0.7 blend per frame eases toward the target, so the speed depends on frame rate.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRot, 0.7f);

    }

    /// <summary>
    /// Vertical cursor travel over the full screen height maps to 2 * maxAngle of pitch, e.g. half
    /// the height at maxAngle 80 gives 80 degrees.
    /// </summary>
    private float OrbitX() {

        //check how much the cursor has moved along the x-axis and determine the direction
        float result = _selection.MouseOrigin.y - Input.mousePosition.y;

        //adjust the result to be based on the height of screen
        result /= Camera.main.pixelHeight;

        //determine where the object should turn to (based on the max/min angle)
        result *= maxAngle * 2;

        //keep past angle and current angle (if no boundaries are crossed);
        float angle = Utilities.ConstrainAngle(_holderOrigin.x + result);

        // Clamps pitch into [-maxAngle, maxAngle] in 0..360 terms; e.g. origin 70, request +30
        // lands at 100, so it is cut to 80 - 70 = 10.
        if(result > 0) {

            if(angle >= maxAngle && angle < (360 - maxAngle)) {

                if(_holderOrigin.x <= maxAngle)
                    result = maxAngle - _holderOrigin.x;
                else
                    result = maxAngle + (360 - _holderOrigin.x);

            }

        }
        else if(result < 0) {

            if(angle <= (360 - maxAngle) && angle > maxAngle) {

                if(_holderOrigin.x >= (360 - maxAngle))
                    result = (360 - maxAngle) - _holderOrigin.x;
                else
                    result = -maxAngle - _holderOrigin.x;

            }

        }

        return result;

    }

    /// <summary>
    /// Horizontal cursor travel across the full screen width maps to one full 360 degree yaw turn.
    /// </summary>
    private float OrbitY() {

        //check for how much the cursor has moved along the y-axis in scared space
        float result = Input.mousePosition.x - _selection.MouseOrigin.x;

        //adjust the result based on the width of the screen
        result /= Camera.main.pixelWidth;

        //determine where the object should turn to based
        return result *= 360;

    }

    public void ZoomOut() {

        if(_zoomIn)
            _zoomIn = false;

        _zoomOut = true;
        // Orbiting stays off after zooming out until a ZoomIn finishes.
        _allowOrbit = false;

    }

    public void ZoomIn() {

        if(_zoomOut)
            _zoomOut = false;

        _zoomIn = true;

    }

    public void Zoom() {

        if(_zoomIn) {

            _zoomAmnt += zoomSpeed * Time.deltaTime;

            if(_zoomAmnt >= 1f) {

                _zoomIn = false;
                _allowOrbit = true;
                _zoomAmnt = 1f;

            }

        }
        else if(_zoomOut) {

            _zoomAmnt -= zoomSpeed * Time.deltaTime;

            if(_zoomAmnt <= 0.0f) {

                _zoomIn = false;
                _zoomAmnt = 0f;

            }

        }

        // Lerp from zoomed to original, so _zoomAmnt is kept in [0, 1] by the clamps above.
        _cam.localPosition = Vector3.Lerp(_zoomedPos, _origPos, _zoomAmnt);

    }

}
