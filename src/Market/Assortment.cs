/*
 * Serializable product list: speed and money product arrays plus a single ads product.
 */
using System;

namespace Market
{
    [Serializable]
    public class Assortment
    {
        public ProductEntity[] speeds;
        public ProductEntity[] money;
        public ProductEntity ads;
        
    }
}
