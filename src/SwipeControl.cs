/*
 * Pans an object on the ground plane as a finger drags, keeping it within the X and Z limits.
 */
using UnityEngine;

public class SwipeControl : MonoBehaviour
{
    [SerializeField]
    private Transform _transformObject;
    [SerializeField]
    private Vector2 _limitX = new Vector2(0, 25);
    [SerializeField]
    private Vector2 _limitZ = new Vector2(-7f, 7f);
    [SerializeField]
    private float _speedMove = 0.05f;
    private void Update()
    {
        foreach (var touched in Input.touches)
        {
            if (touched.phase == TouchPhase.Moved)
            {
                Vector2 direction = touched.deltaPosition * _speedMove;
                Vector3 position = _transformObject.position;
                // A drag along screen y moves the object along -x, and a drag along screen x moves
                // it along +z; y is set to 0. For example, a drag of (10, 20) at speed 0.05 shifts
                // x by -1 and z by 0.5. Each moving touch applies its own step.
                _transformObject.position = new Vector3(Mathf.Clamp(position.x - direction.y, _limitX.x, _limitX.y), 0, Mathf.Clamp(position.z + direction.x, _limitZ.x, _limitZ.y));
            }
        }
    }
}
