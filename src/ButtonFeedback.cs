/*
 * Animates the child "BtnInterior" between its starting scale and a copy flattened to half depth
 * on z. Squish or Unsquish sets a flag that Update checks, so the tween then advances frame by
 * frame until LerpScale reports it has finished. Each call starts the tween from whatever scale
 * the interior has at that moment.
 */
using UnityEngine;

public class ButtonFeedback : MonoBehaviour {

    private Transform _button;
    private Vector3 _startScale;
    private Vector3 _targetScale;
    private Vector3 ORIGINAL_SCALE;
    private Vector3 SQUISHED_SCALE;
    /// <summary>
    /// Progress advances by this value times deltaTime, so at the default of 10 a full tween takes
    /// about 0.1 seconds.
    /// </summary>
    private float _lerpSpeed = 10;
    private float _lerpAmnt;

    private bool _scale;

    protected void Start() {

        _button = transform.FindChild("BtnInterior");

        ORIGINAL_SCALE = _startScale = _button.localScale;

        SQUISHED_SCALE = ORIGINAL_SCALE;
        SQUISHED_SCALE.z *= 0.5f;

        _targetScale = Vector3.zero;
        _scale = false;
        _lerpAmnt = 0.0f;

    }

    protected void Update() {

        if(_scale)
            _scale = LerpScale();
        
    }

    //lerp the actual size of the button (physically isn't affected this way)
    private bool LerpScale() {

        if(_lerpAmnt < 1) {

            _button.localScale = Vector3.Lerp(_startScale, _targetScale, _lerpAmnt);
            _lerpAmnt += _lerpSpeed * Time.deltaTime;

            return true;

        }
        else {

            // Once progress reaches 1, the final frame snaps exactly to the target and progress
            // returns to 0. Returning false then clears the flag, so Update stops calling
            // LerpScale.
            _lerpAmnt = 1f;
            _button.localScale = Vector3.Lerp(_startScale, _targetScale, _lerpAmnt);
            _lerpAmnt = 0.0f;

            return false;

        }

    }

    public virtual bool Squish() {

        _scale = true;
        _targetScale = SQUISHED_SCALE;
        _startScale = _button.localScale;

        return true;

    }

    public void Unsquish() {

        _scale = true;
        _targetScale = ORIGINAL_SCALE;
        _startScale = _button.localScale;

    }

}
