/*
 * Base class for market products. Init fills the title, description, type and price, along with
 * their display strings. Real-money products take these from the store's localized metadata, and
 * other products take them from the ProductEntity. Subclasses supply the purchase rules through
 * IsCanBuy and Buy. IsInited reports whether the text and price fields were filled.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Market
{
    public abstract class AbstractProduct
    {
        protected string _id;
        protected string _title;
        protected string _description;
        protected Sprite _icon;
        protected int _volume;
        protected bool _isRealMoney;
        protected decimal _price;
        protected ProductType _type;
        protected string _priceStr;
        protected string _volumeStr;
        protected bool _isInited;

        public string VolumeStr { get { return _volumeStr; } }
        public bool IsInited { get { return _isInited; } }

        public string Id { get { return _id; } }
        public string Title { get { return _title; } }
        public string Description { get { return _description; } }
        public Sprite Icon { get { return _icon; } }
        public int Volume { get { return _volume; } }
        public bool IsRealMoney { get { return _isRealMoney; } }
        public decimal Price { get { return _price; } }
        public ProductType Type { get { return _type; } }
        public string PriceStr { get { return _priceStr; } }

        public abstract bool IsCanBuy();
        public abstract bool Buy();

        protected AbstractProduct()
        {
        }

        protected virtual void Init(ProductEntity productEntity)
        {
            _id = productEntity.name;
            _isRealMoney = productEntity.isRealPrice;

            if (_isRealMoney)
            {
                // If the store is not initialized yet, a real-money product keeps a null title,
                // description and price string, and IsInited stays false. The volume and icon
                // below are still set.
                if (GameInApp.Instance.IsInitialized())
                {
                    Product product = GameInApp.Instance.StoreController.products.WithID(_id);

                    // Drops a trailing part in parentheses from the store title. For "100 Coins
                    // (Game)" the index is 10, which gives "100 Coins " with the space kept. An
                    // index of 0 or -1 keeps the whole title.
                    int lastIndexOfTitle = product.metadata.localizedTitle.LastIndexOf("(");
                    
                    _title = (lastIndexOfTitle > 0) ? product.metadata.localizedTitle.Substring(0, lastIndexOfTitle).Normalize() : product.metadata.localizedTitle;
                    _description = product.metadata.localizedDescription;
                    _type = product.definition.type;
                    _price = product.metadata.localizedPrice;
                    _priceStr = product.metadata.localizedPriceString;
                    _isInited = true;
                }
            } else
            {
                _title = productEntity.title;
                _description = productEntity.description;
                _type = productEntity.isNonConsumable ? ProductType.NonConsumable : ProductType.Consumable;
                _price = new decimal(productEntity.price);
                _priceStr = _price.ToString("N0");
                _isInited = true;
            }

            _volume = productEntity.value;
            // A negative value marks an unlimited volume, shown as "∞". A value of 1500 becomes
            // "1,500", using the current culture's group separator.
            _volumeStr = (_volume < 0) ? "∞" : $"{_volume.ToString("N0")}";
            _icon = Resources.Load<Sprite>($"Sprites/Market/{productEntity.icon}");
        }
    }
}
