using UnityEngine;

public class MenuSlider : MonoBehaviour {

	private float _sliderAmnt;
	private Plane _sliderPlane;
    private float _limitDist;
	private Camera _menuCam;

	public float SliderAmnt {
		get { return _sliderAmnt; }
	}
	
	void Start () {
        // Half the bar's width along x; the handle's centre may travel this far less the handle's
        // own half size.
        _limitDist = transform.parent.gameObject.GetComponent<Renderer>().bounds.extents.x;
        // The plane passes roughly through the handle so that the mouse ray lands on its surface.
        _sliderPlane = new Plane(FindPlaneNormal(), -transform.position.magnitude - GetComponent<Renderer>().bounds.extents.x);
		// The menu camera in both scenes; in the main menu it is Camera.main as well.
		_menuCam = GameObject.Find ("MenuCam").GetComponent<Camera> ();
		CalculateSliderAmnt ();
	}

	public void MoveSlider() {
		float distance;
		Ray ray = _menuCam.ScreenPointToRay (Input.mousePosition);
		// If the ray misses the plane, distance is left at 0, and the handle moves to the ray's
		// origin projected onto the bar, clamped.
		_sliderPlane.Raycast (ray, out distance);
		Vector3 targetPoint = ray.GetPoint (distance);
		Vector3 newSliderPosition = transform.parent.InverseTransformPoint (targetPoint);
		newSliderPosition.x = LimitPosition (newSliderPosition.x);
        Vector3 slider = transform.localPosition;
        slider.x = newSliderPosition.x;
		transform.localPosition = slider;
		CalculateSliderAmnt ();
	}

    /**
    * Limits the new handle position so that it can't go past the ends of the bar.
    * Returns the limited handle position.
    */
	private float LimitPosition(float newSliderX) {
        // The limit subtracts bounds.extents.z. World axis-aligned bounds depend on the handle's
        // rotation.
        if(newSliderX < -(_limitDist - GetComponent<Renderer>().bounds.extents.z)) {
            newSliderX = -(_limitDist - GetComponent<Renderer>().bounds.extents.z);
        }else if(newSliderX > (_limitDist - GetComponent<Renderer>().bounds.extents.z)) {
            newSliderX = (_limitDist - GetComponent<Renderer>().bounds.extents.z);
        }
        return newSliderX;
	}
	
	/**
     * Calculates how much the slider was moved from the middle its moved in the positive
     * or negative X-axis. Gets min/max slider locations from middle and then adds the
     * slider's current X position to find the total amount slider was moved. The total
     * slider amount is calculated and set.
     * If the slider's position is 0.0 it is equal to 0.5
     */
	private void CalculateSliderAmnt() {
		// This maps x linearly from [-L, L] to [0, 1], where L = _limitDist - extents.z; for
		// example, with L = 2 and x = -1, the result is 1/4 = 0.25.
		if(transform.localPosition.x < 0f){
            float moveAmount = (_limitDist - GetComponent<Renderer>().bounds.extents.z) + transform.localPosition.x;
            _sliderAmnt = moveAmount/((_limitDist - GetComponent<Renderer>().bounds.extents.z)*2f);
		}else if (transform.localPosition.x > 0f){
            float moveAmount = (transform.localPosition.x) + (_limitDist - GetComponent<Renderer>().bounds.extents.z);
			_sliderAmnt = moveAmount/((_limitDist - GetComponent<Renderer>().bounds.extents.z)*2f);
		}else{
			_sliderAmnt = .5f;
		}
        // Only the lower end is clamped; a handle past +L gives a value above 1.
        if (_sliderAmnt < 0f)
            _sliderAmnt = 0f;
	}
	
	/**
     * Finds and returns the plane normal of the slider.
     */
	private Vector3 FindPlaneNormal() {
        // The difference of the two transformed points is the handle's local -z axis in world
        // space, and it includes scale, so it is normalized.
        Vector3 front = transform.TransformPoint(new Vector3(0f, 0f, -1f));
        Vector3 centre = transform.TransformPoint(Vector3.zero);
        Vector3 normal = front - centre;
        normal.Normalize();
        return normal;
    }
}
