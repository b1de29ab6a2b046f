/*
 * Coin pack product. Buy always succeeds: it adds Volume coins to the player and broadcasts
 * COIN_UPDATE. Init marks the product as real money only after the base Init has already chosen
 * its data source from the entity's isRealPrice flag.
 */
using UnityEngine;

namespace Market
{
    public class MoneyProduct : AbstractProduct
    {
        public static string COIN_UPDATE = "COIN_UPDATE";

        public MoneyProduct(ProductEntity productEntity)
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
            return true;
        }

        public override bool Buy()
        {
            if (!IsCanBuy())
            {
                return false;
            }

            GameData.Instance.playerAchievement.AddCoin(Volume);
            Messenger.Broadcast(COIN_UPDATE);
            return true;
        }
    }
}
