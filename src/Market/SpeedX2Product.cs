/*
 * Speed x2 product. It adds Volume to the player's speed_x2 count, or sets the count to a negative
 * value for unlimited. For coin-priced packs it also deducts the price and broadcasts COIN_UPDATE.
 */
using UnityEngine;

namespace Market
{
    public class SpeedX2Product : AbstractProduct
    {
        public static string SPEED_UPDATE = "SPEED_UPDATE";

        public SpeedX2Product(ProductEntity productEntity)
        {
            Init(productEntity);
        }

        public override bool IsCanBuy()
        {
            // A negative speed_x2 means unlimited is already owned, which blocks any further
            // purchase.
            bool result = GameData.Instance.playerAchievement.speed_x2 < 0;

            if (IsRealMoney)
            {
                return !result;
            } else
            {
                // An exact balance is enough.
                return !result && GameData.Instance.playerAchievement.Coin >= decimal.ToInt32(Price);
            }
        }

        public override bool Buy()
        {
            if (!IsCanBuy())
            {
                return false;
            }

            // For example, a speed_x2 of 5 with Volume 10 gives 15. Volume -1 sets the count to
            // -1, after which IsCanBuy returns false.
            if (Volume < 0)
            {
                GameData.Instance.playerAchievement.speed_x2 = Volume;
            } else
            {
                GameData.Instance.playerAchievement.speed_x2 += Volume;
            }

            Messenger.Broadcast(SPEED_UPDATE);

            if (!IsRealMoney)
            {
                GameData.Instance.playerAchievement.AddCoin(-decimal.ToInt32(Price));
                Messenger.Broadcast(MoneyProduct.COIN_UPDATE);
            }

            return true;
        }
    }
}
