/*
 * Compact product card that adds only the volume text and icon on top of ItemCard's buy button.
 */
using UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Market.UI
{
    public class LiteCard : ItemCard
    {
        private Text _value;
        private Image _iconCard;

        protected override void ScanLabel()
        {
            base.ScanLabel();
            Text[] texts = GetComponentsInChildren<Text>();
            // This takes the first Text in hierarchy order. If that were the button's price label,
            // the volume would overwrite the price.
            _value = texts[0];
            _iconCard = GetComponentsInChildren<Image>()[1];
        }

        public override void Init(AbstractProduct product)
        {
            base.Init(product);
        
            _value.text = product.VolumeStr;
            _iconCard.sprite = product.Icon;
        
            Refresh();
        }
    }
}
