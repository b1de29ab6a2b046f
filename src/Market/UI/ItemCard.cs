/*
 * Base market card. Init looks up the buy button, stores the product, sets the price text and a
 * money or coin icon, and enables the button only when the product can be bought. Clicking
 * broadcasts ITEM_CARD_BUY with the stored product.
 */
using UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Market.UI
{
    public class ItemCard : MonoBehaviour
    {
        public static string ITEM_CARD_BUY = "ITEM_CARD_BUY";

        private AbstractProduct _product;
        private Button _buy;
        
        public AbstractProduct Product => _product;

        private void Buy()
        {
            Messenger<AbstractProduct>.Broadcast(ITEM_CARD_BUY, _product);
        }

        protected virtual void ScanLabel()
        {
            _buy = GetComponentInChildren<Button>();
            _buy.onClick.AddListener(Buy);
        }

        public virtual void Init(AbstractProduct product)
        {
            // ScanLabel runs before _product is set, so overrides may only look up components and
            // must not read the product.
            ScanLabel();
            _product = product;
            // Real-money products get the "money" sprite and all others get "coin". Index 1 is the
            // second Image under the button.
            _buy.GetComponentsInChildren<Image>()[1].sprite =
                Resources.Load<Sprite>("Sprites/Market/" + (_product.IsRealMoney ? "money" : "coin"));

            _buy.GetComponentInChildren<Text>().text = _product.PriceStr;
            Refresh();
        }

        /// <summary>
        /// Call this again after purchases or balance changes so IsCanBuy is checked once more.
        /// </summary>
        public void Refresh()
        {
            _buy.interactable = _product.IsCanBuy();
        }
    }
}
