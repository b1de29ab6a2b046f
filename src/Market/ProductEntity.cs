/*
 * Serializable product record. Name is the store product id, a negative value means unlimited
 * volume, and price is used only when isRealPrice is false.
 */
using System;

namespace Market
{
    [Serializable]
    public class ProductEntity
    {
        public string name;
        public string title;
        public string description;
        public string icon;
        public int value;
        public bool isRealPrice;
        public float price;
        public bool isNonConsumable;
        public ProductTarget target;
    }
}
