/*
 * One market panel, holding one item card per product passed to Init. Every panel receives every
 * card's ITEM_CARD_BUY message but keeps only products that belong to its own cards. It stores
 * that product and rebroadcasts ITEM_PANEL_BUY with itself, so the market reads the choice from
 * Product.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Market.UI
{
    public class ItemPanel : MonoBehaviour
    {
        public static string ITEM_PANEL_BUY = "ITEM_PANEL_BUY";

        [SerializeField]
        private GameObject _prefabItemCard;
        private AbstractProduct _product;
        public AbstractProduct Product { get { return _product; } }

        private List<ItemCard> _itemCards = new List<ItemCard>();

        private void Awake()
        {
            Messenger<AbstractProduct>.AddListener(ItemCard.ITEM_CARD_BUY, BuyItemCard);
        }

        private void OnDestroy()
        {
            Messenger<AbstractProduct>.RemoveListener(ItemCard.ITEM_CARD_BUY, BuyItemCard);
        }

        private void BuyItemCard(AbstractProduct product)
        {
            // Compares card products by reference, so only the exact instance given to Init
            // matches.
            if (_itemCards.Find(itemCard => itemCard.Product == product) == null)
            {
                return;
            }

            _product = product;
            Messenger<ItemPanel>.Broadcast(ITEM_PANEL_BUY, this);
        }

        public void Init(params AbstractProduct[] products)
        {
            // Cards are appended, so calling Init again adds a second set of cards instead of
            // replacing the first.
            for (int i = 0; i < products.Length; i++)
            {
                ItemCard itemCard = Instantiate(_prefabItemCard, transform)
                .GetComponent<ItemCard>();

                itemCard.Init(products[i]);
                _itemCards.Add(itemCard);
            }
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void Refresh()
        {
            for (int i = 0; i < _itemCards.Count; i++)
            {
                _itemCards[i].Refresh();
            }
        }
    }
}
