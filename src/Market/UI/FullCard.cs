/*
 * Detailed product card that adds title, volume, description and icon to ItemCard, filled from the
 * product after the base card has set up the buy button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Market.UI
{
    public class FullCard : ItemCard
    {
        private Text _title;
        private Text _value;

        private Image _iconCard;

        private Text _description;
    
        protected override void ScanLabel()
        {
            base.ScanLabel();
            Text[] texts = GetComponentsInChildren<Text>();
            // The indexes follow child order in the prefab hierarchy, so reordering children
            // changes which label gets which text.
            _title = texts[0];
            _value = texts[1];
            _description = texts[2];

            // Index 1 skips the first Image found, which is this object's own Image when it has
            // one.
            _iconCard = GetComponentsInChildren<Image>()[1];
        }

        public override void Init(AbstractProduct product)
        {
            base.Init(product);
        
            _title.text = product.Title;
            _value.text = product.VolumeStr;
            _description.text = product.Description;
            _iconCard.sprite = product.Icon;
        
            Refresh();
        }
    }
}
