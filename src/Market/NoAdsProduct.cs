/*
 * Product that turns ads off. It can be bought only while ads are still on, and Buy disables them
 * and broadcasts NO_ADS_UPDATE. It is marked as real money after the base Init has read the
 * entity's own flag.
 */
using UnityEngine;

namespace Market
{
    public class NoAdsProduct : AbstractProduct
    {
        public static string NO_ADS_UPDATE = "NO_ADS_UPDATE";

        public NoAdsProduct(ProductEntity productEntity)
        {
            Init(productEntity);
        }

        protected override void Init(ProductEntity productEntity)
        {
            base.Init(productEntity);
            _isRealMoney = true;
        }

        public override bool IsCanBuy()
        {
            return !GameAds.Instance.IsDisableAds();
        }

        public override bool Buy()
        {
            if (!IsCanBuy())
            {
                return false;
            }

            GameAds.Instance.DisableAds();
            Messenger.Broadcast(NO_ADS_UPDATE);
            return true;
        }
    }
}
