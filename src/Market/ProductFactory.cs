/*
 * Creates the product subclass that matches an entity's target. Each constructor runs Init, so the
 * product is filled in before it is returned.
 */
namespace Market
{
    public class ProductFactory
    {
        public static AbstractProduct GetProduct(ProductEntity productEntity)
        {
            switch (productEntity.target)
            {
                case ProductTarget.MONEY:
                    return new MoneyProduct(productEntity);

                case ProductTarget.SPEED_X2:
                    return new SpeedX2Product(productEntity);

                case ProductTarget.NO_ADS:
                    return new NoAdsProduct(productEntity);
            }

            // Any target without a case ends here, with the target included in the message.
            throw new System.Exception($"ProductFactory: not found product.target = {productEntity.target}");
        }
    }
}
