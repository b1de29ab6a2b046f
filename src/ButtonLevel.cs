/*
 * Switches a level button between open and closed: the sprite on the second Image in its
 * hierarchy, the label's visibility and the button's clickability all follow one flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour {

    private Image _image;
    private Text _text;
    private Button _button;

    [SerializeField] private Sprite _openLevelSprite;
    [SerializeField] private Sprite _closeLevelSprite;

    private void Awake()
    {
        var images =  GetComponentsInChildren<Image>();
        // The search includes this object itself, so index 1 skips an Image on the root.
        _image = images[1];
        _button = GetComponent < Button>();
        _text = GetComponentInChildren<Text>();
    }
    public void SetInteractable(bool interactable)
    {
        _image.sprite = interactable ? _openLevelSprite : _closeLevelSprite;
        _text.gameObject.SetActive(interactable);
        _button.interactable = interactable;
    }
}
