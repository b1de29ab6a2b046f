/*
 * Button that slides its object by _shift and back. A click disables the button and starts the
 * move. When MoveObject reports the end of the move for this object, the button is re-enabled and
 * _shift is negated, so the next click moves it back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Roulette
{
    public class YakubovichController : MonoBehaviour
    {

        [SerializeField] Vector3 _shift;

        private MoveObject _moveObject;
        private Button _button;

        void Awake()
        {
            Messenger<GameObject>.AddListener(MoveObject.MOVE_OBJECT_END, EndMove);
        }

        // Use this for initialization
        void Start()
        {
            _moveObject = GetComponent<MoveObject>();
            _button = GetComponent<Button>();
            _button.onClick.AddListener(YakubovixOut);
        }

        private void YakubovixOut()
        {
            _button.enabled = false;
            _moveObject.StartMove(_shift, true);
        }

        private void EndMove(GameObject moveObject)
        {
            // Move-end messages from other objects are ignored.
            if (_moveObject.gameObject == moveObject)
            {
                _button.enabled = true;
                _shift = -_shift;
            }
        }
        private void OnDestroy()
        {
            Messenger<GameObject>.RemoveListener(MoveObject.MOVE_OBJECT_END, EndMove);
        }
    }
}
