/*
 * Opens the market in the shared modal dialog when its button is clicked. It uses a market icon
 * loaded once in Awake, the localized market title and the assigned body prefab.
 */
using UI.Buttons;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonMarket : MonoBehaviour
    {
        [SerializeField] private GameObject _prefabBodyMarket;

        private ModalDialogService _modalDialogService;
        private Sprite _sprite;

        void Awake()
        {
            _modalDialogService = FindObjectOfType<ModalDialogService>();
            GetComponent<Button>().onClick.AddListener(OpenMarket);
            _sprite = Resources.Load<Sprite>("Sprites/Market/market");
        }

        public void OpenMarket()
        {
            // No action buttons are passed, so the params array is empty.
            _modalDialogService.Open(name, _sprite, GameLabel.Instance.ModalPanelsLabel.titleMarket,
                _prefabBodyMarket, true);
        }
    }
}
