/*
 * Market tab button that owns one item panel. Init fills the panel, or hides the tab when there
 * are no products. A click broadcasts the tab itself on the messenger, and SetState recolors the
 * button and opens or closes its panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Market.UI
{
    public class ButtonTab : MonoBehaviour
    {
        public static string BUTTON_TAB_CLICK = "BUTTON_TAB_CLICK"; 
        
        [SerializeField] private ItemPanel _bodyItemPanel;
        
        private Image _image;

        [SerializeField] private Color _colorAction = Color.green;
        [SerializeField] private Color _colorDisable = Color.clear;
        

        private void Awake()
        {
            _image = GetComponent<Image>();
            // The listener is added once in Awake, so each click broadcasts exactly one
            // BUTTON_TAB_CLICK.
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void Init(params AbstractProduct[] products)
        {
            // An empty product list hides the whole tab instead of showing an empty panel.
            if (products.Length > 0)
            {
                _bodyItemPanel.Init(products);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void RefreshPanel()
        {
            _bodyItemPanel.Refresh();
        }

        private void OnClick()
        {
            Messenger<ButtonTab>.Broadcast(BUTTON_TAB_CLICK, this);
        }

        /// <summary>
        /// Selected uses _colorAction and opens the panel. Unselected uses _colorDisable and closes
        /// it; that color is clear by default, so the tab image becomes invisible.
        /// </summary>
        public void SetState(bool isSelected)
        {
            if (isSelected)
            {
                _image.color = _colorAction;
                _bodyItemPanel.Open();
            }
            else
            {
                _image.color = _colorDisable;
                _bodyItemPanel.Close();
            }
        }
    }
}
