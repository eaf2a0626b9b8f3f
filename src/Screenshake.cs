/*
 * Shakes this object by setting its local position to two sine waves on X and Z, scaled by a
 * strength curve sampled over the shake's normalized time. It stays disabled until Shake enables
 * it, then disables itself once the duration passes.
 */
using UnityEngine;

public class Screenshake : MonoBehaviour {
    [SerializeField]
    private bool _unscaledTime;
    [SerializeField]
    private AnimationCurve _strengthCurve;

    private float _elapsedTime;
    private float _duration;
    private float _strength;
    private float _speed;

    void Awake () {
        enabled = false;
    }

    void LateUpdate() {
        float strength = _strengthCurve.Evaluate(_elapsedTime/_duration) * _strength;
        Vector3 shakeOffset = new Vector3(
            Mathf.Sin(_speed*_elapsedTime)*strength,
            0,
            Mathf.Sin(_speed*_elapsedTime*1.3f)*strength
        );
        transform.localPosition = shakeOffset;

        // Time advances after the offset is applied, so the first frame samples the curve at zero.
        _elapsedTime += _unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_elapsedTime >= _duration) {
            transform.localPosition = Vector3.zero;
            enabled = false;
        }
    }

    public void Shake(float duration, float strength, float speed) {
        _elapsedTime = 0;
        _duration = duration;
        _strength = strength;
        _speed = speed;
        enabled = true;
    }
}
