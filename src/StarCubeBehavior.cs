/*
 * Replaces an empty star cube with its filled counterpart after Fill is called. Over about 1.7 s
 * (LERP_SPEED 0.6 per second), this cube grows toward the empty cube's starting scale while the
 * empty cube flattens to zero depth. Both slide along z by the gap between them. Then the empty
 * cube is deactivated and Done becomes true.
 */
using UnityEngine;

public class StarCubeBehavior : MonoBehaviour {

	private const float LERP_SPEED = 0.6f;

	private bool _done;
	private GameObject _emptyCube;
	private bool _filling;
	//empty cube for easy sizing/placement
	private Vector3 _emptyStartScale, _emptyEndScale, _emptyStartPos;
	private Vector3 _filledStartScale, _filledEndScale, _filledStartPos;
	private Vector3 _posModifier;
	private float _lerpAmnt;

	public bool Done { get { return _done; } }

	/// <summary>
	/// Finds the partner from the first five characters of this object's name, e.g. "Cube1_filled"
	/// gives "Cube1_empty".
	/// </summary>
	void Start() {
		//get the corresponding empty cube
		_emptyCube = GameObject.Find(this.name.Substring(0, 5) + "_empty");
		//get lerp ends
		_emptyEndScale = _filledEndScale = this._emptyStartScale = this._emptyCube.transform.localScale;
		_emptyEndScale.z = 0;
		//get lerp starts
		_emptyStartPos = this._emptyCube.transform.localPosition;
		_filledStartScale = this.transform.localScale;
		_filledStartPos = this.transform.localPosition;
		//lerp modifier
		_posModifier = new Vector3(0, 0, _emptyCube.transform.localPosition.z - this.transform.localPosition.z);
		//other stuff
		_lerpAmnt = 0.0f;
		_filling = false;
		_done = false;
	}
	
	void Update() {
		if(_filling && _lerpAmnt < 1.0f) {
			this.transform.localScale = Vector3.Lerp(_filledStartScale, _filledEndScale, _lerpAmnt);
			this.transform.localPosition = Vector3.Lerp(_filledStartPos, _filledStartPos + _posModifier, _lerpAmnt);
			_emptyCube.transform.localScale = Vector3.Lerp(_emptyStartScale, _emptyEndScale, _lerpAmnt);
			_emptyCube.transform.localPosition = Vector3.Lerp(_emptyStartPos, _emptyStartPos + _posModifier, _lerpAmnt);
			// This step can carry _lerpAmnt past 1; the next frame's branch then snaps this cube
			// to its end pose.
			_lerpAmnt += LERP_SPEED * Time.deltaTime;
		}
		//done lerping
		else if(_filling && _lerpAmnt >= 1.0f) {
			this.transform.localScale = Vector3.Lerp(_filledStartScale, _filledEndScale, 1.0f);
			this.transform.localPosition = Vector3.Lerp(_filledStartPos, _filledStartPos + _posModifier, 1.0f);
			_emptyCube.SetActive(false);
			_filling = false;
			_done = true;
		}
	}

	public void Fill() {
		_filling = true;
	}

}
