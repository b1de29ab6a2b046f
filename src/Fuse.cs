/*
 * Moves a spawned fire object along the LineRenderer's points, one segment per MoveObject run.
 * When no segment is left, it destroys the fire and broadcasts FUSE_ACTIVATED with itself.
 */
using UnityEngine;

public class Fuse : MonoBehaviour
{
    public static string FUSE_ACTIVATED = "FUSE_ACTIVATED";

    private LineRenderer _lineRenderer;

    [SerializeField] private GameObject _firePrefab;

    private MoveObject _moveObject;

    [SerializeField] private float _speed = 1;

    private int _indexPosition;

    // Use this for initialization
    void Start()
    {
        Messenger<GameObject>.AddListener(MoveObject.MOVE_OBJECT_END, MoveEnd);

        _lineRenderer = GetComponent<LineRenderer>();

        _moveObject = Instantiate(_firePrefab,
            _lineRenderer.GetPosition(_indexPosition), Quaternion.identity).GetComponent<MoveObject>();

        _moveObject.speed = _speed;

        MoveFire();
    }

    void MoveFire()
    {
        if (!NextMove())
        {
            Destroy(_moveObject.gameObject);

            Messenger<Fuse>.Broadcast(FUSE_ACTIVATED, this);
        }
    }

    void MoveEnd(GameObject moveObject)
    {
        // MOVE_OBJECT_END is heard for every moving object, so only this fuse's own fire
        // continues.
        if ((_moveObject != null) && (_moveObject.gameObject == moveObject))
        {
            MoveFire();
        }
    }

    private bool NextMove()
    {
        // With a single point, Start destroys the fire at once and broadcasts activation.
        if (_lineRenderer.positionCount <= (_indexPosition + 1))
        {
            return false;
        }

        // The moves are relative offsets: for points (0,0,0) and (2,0,0) with index 0, the fire
        // moves by (2,0,0) and the index becomes 1.
        _moveObject.StartMove(_lineRenderer.GetPosition(_indexPosition + 1) - _lineRenderer.GetPosition(_indexPosition++));

        return true;
    }

    void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener(MoveObject.MOVE_OBJECT_END, MoveEnd);
    }
}
