/*
 * Eases an object toward a target set by MoveTo, where frontFace false adds a 180-degree Z flip,
 * and snaps exactly onto the target once both errors fall under a tiny threshold.
 */
using UnityEngine;

public class LerpTransformer: MonoBehaviour {
	private Vector3 _targetPos;
	private Quaternion _targetRot;
	private float _posSmooth;
	private float _rotSmooth;
	private bool _shouldUpdateTransform;
	
	void Update () {
		if (_shouldUpdateTransform) {
			Vector3 curPos = transform.position;
			Quaternion curRot = transform.localRotation;
			if ((curPos - _targetPos).sqrMagnitude < 0.0001f && Quaternion.Angle(curRot, _targetRot) < 0.0001f) {
				_shouldUpdateTransform = false;
				transform.position = _targetPos;
				transform.localRotation = _targetRot;
			} else {
				// Each frame covers the fraction deltaTime*smooth of the remaining gap; for
				// example, 1/60 s at smooth 6 covers a tenth, and fractions above 1 are clamped.
				transform.position = Vector3.Lerp(curPos, _targetPos, Time.deltaTime * _posSmooth);
				transform.localRotation = Quaternion.Lerp(curRot, _targetRot, Time.deltaTime * _rotSmooth);
			}
		}
	}
	
	public void MoveTo(Vector3 pos, float rot, bool frontFace, float posSmooth, float rotSmooth) {
		_shouldUpdateTransform = true;
		_targetRot = Quaternion.Euler(new Vector3(0, rot, frontFace ? 0 : 180));
		_targetPos = pos;
		_posSmooth = posSmooth;
		_rotSmooth = rotSmooth;
	}
	
}
