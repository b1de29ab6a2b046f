/*
 * Front door for the single modal dialog. The first Open instantiates the dialog prefab under this
 * object, and later calls reuse that same ModalController.
 */
using UI.Modal;
using UnityEngine;

public class ModalDialogService : MonoBehaviour
{
    [SerializeField] private GameObject _prefabModalDialog;

    private ModalController _modalController;

    public void Open(string id, string title, GameObject prefabBody, bool includeClose,
        params ModalController.ButtonAction[] buttonsAction)
    {
        // Overload without an icon; it forwards a null sprite.
        Open(id, null, title, prefabBody, includeClose, buttonsAction);
    }

    public void Open(string id, Sprite iconSprite, string title, GameObject prefabBody, bool includeClose, params ModalController.ButtonAction[] buttonsAction)
    {
        if (_modalController == null)
        {
            _modalController = Instantiate(_prefabModalDialog, transform).GetComponent<ModalController>();
        }

        _modalController.Open(id, iconSprite, title, prefabBody, includeClose, buttonsAction);
    }

    public void Close()
    {
        // Close before any Open does nothing, since no dialog exists yet.
        if (_modalController != null)
        {
            _modalController.Close();
        }
    }
}
