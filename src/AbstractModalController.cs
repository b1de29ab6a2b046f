/*
 * Base for modal panels that share one background object. Awake finds the background by name if
 * none is assigned, Start hides both, Open shows the panel and moves the background under it, and
 * Close hides both again.
 */
using UnityEngine;

public abstract class AbstractModalController : MonoBehaviour
{
    [SerializeField] private GameObject _modalBG;

    protected virtual void Awake()
    {
        if (_modalBG == null)
        {
            _modalBG = GameObject.Find("ModalBG");
        }
    }

    protected virtual void Start()
    {
        Close();
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        _modalBG.SetActive(true);

        _modalBG.transform.parent = transform;
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        _modalBG.SetActive(false);
    }
}
