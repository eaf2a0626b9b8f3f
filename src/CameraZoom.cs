/*
 * Moves the camera between the position captured in Awake and that position plus a serialized
 * offset, handing each target to the attached LerpTransformer.
 */
using UnityEngine;


public class CameraZoom : MonoBehaviour
{
    [SerializeField] LerpTransformer _lerpTransformer;
    [SerializeField] Vector3 _zoomOffset = new Vector3(0, -5, 0);
    Vector3 _startPos;


    void Awake()
    {
        Check.Null(_lerpTransformer);

        _startPos = transform.position;
    }


    public void ZoomIn()
    {
        _lerpTransformer.MoveTo(_startPos + _zoomOffset, 0, true, 5, 5);
    }

    public void ResetZoom()
    {
        _lerpTransformer.MoveTo(_startPos, 0, true, 5, 5);
    }
}
