/*
 * Zooms the camera with a two-finger pinch. It changes the orthographic size or the field of view
 * by how much the distance between the fingers changed since the last frame.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private float _perspectiveZoomSpeed = 0.5f;
    [SerializeField]
    private float _orthoZoomSpeed = 0.5f;
    [SerializeField]
    private Vector2 _limitZoom = new Vector2(18f, 32f);


    void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // The difference is positive when the fingers close, which zooms out. For example, a
            // distance of 200 last frame and 220 now gives -20, so the field of view drops by 10
            // at speed 0.5 and is then clamped to 18..32. The orthographic size only has a floor
            // of 0.1.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            if (_camera.orthographic)
            {
                _camera.orthographicSize += deltaMagnitudeDiff * _orthoZoomSpeed;
                _camera.orthographicSize = Mathf.Max(_camera.orthographicSize, 0.1f);
            }
            else
            {
                _camera.fieldOfView += deltaMagnitudeDiff * _perspectiveZoomSpeed;
                _camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, _limitZoom.x, _limitZoom.y);
            }
        }
    }
}
