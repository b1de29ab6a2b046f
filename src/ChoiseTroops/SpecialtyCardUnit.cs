/*
 * Player-slot card. A click plays a sound and broadcasts the card on SPECIALTY_CLICK, and Init
 * shows a localized pick label only on cards without a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChoiseTroops
{
    /// <summary>
    /// Карточка юнита игрока
    /// </summary>
    public class SpecialtyCardUnit : CardUnit
    {
        public const string SPECIALTY_CLICK = "SPECIALTY_CLICK";
        private bool _isSelected;
        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);

        }
        private void OnClick()
        {
            GameSound.Instance.PlayButton();
            Messenger<SpecialtyCardUnit>.Broadcast(SPECIALTY_CLICK, this);
        }

        public override void Init(Sprite sprite, LevelUnit levelUnit)
        {
            base.Init(sprite, levelUnit);
            // This is the second Text in hierarchy order; the first holds the level that base.Init
            // writes.
            var textPickUp = GetComponentsInChildren<Text>()[1];   // Метка "Select"
            if (sprite != null)
            {
                textPickUp.gameObject.SetActive(false);
            }
            else
            {
                textPickUp.text = GameLabel.Instance.ChoiseTroopsSceneLabel.labelPick;
            }
        }
    }
}
