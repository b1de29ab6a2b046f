/*
 * Builds the grid of unit cards and keeps one of them selected. Start creates a card for each
 * entry in GameData.InitInfoPersonsCharacter, three to a row. Each card is bound to the player's
 * LevelUnit for that id, or to a locked level-0 one. A card click, or a call to SetDefaultUnit,
 * unchecks all cards, checks the chosen one and broadcasts ALL_UNIT_CLICK_UNIT with its info and
 * LevelUnit. UpdateCard refreshes a card after an upgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace AllUnit.Controller
{
    public class AllUnitController : MonoBehaviour
    {
        public const string ALL_UNIT_CLICK_UNIT = "ALL_UNIT_CLICK_UNIT";

        [SerializeField]
        private GameObject _prefabUnit;
        [SerializeField]
        private Vector2 _startPosition = new Vector2(-260, 330);
        [SerializeField]
        private Vector2 _shiftPosition = new Vector2(260, 220);

        private List<CardUnit> _cards = new List<CardUnit>();

        private void Awake()
        {
            Messenger<CardUnit>.AddListener("CARD_UNIT_CLICK", ClickCardUnit);
        }
        private void OnDestroy()
        {
            Messenger<CardUnit>.RemoveListener("CARD_UNIT_CLICK", ClickCardUnit);
        }
        private void Start()
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Units/");
            LevelUnit[] levelUnits = GameData.Instance.playerAchievement.openUnits;
            Vector2 position = Vector2.zero;
            for (int i = 0; i < GameData.Instance.InitInfoPersonsCharacter.Length; i++)
            {
                InitInfoPersonCharacter info = GameData.Instance.InitInfoPersonsCharacter[i];
                // Each row holds three cards. The first card in a row resets x and moves down one
                // row, and the others step right. With the default values, i = 3, 4 and 5 give
                // (-260, 110), (0, 110) and (260, 110).
                if (i % 3 == 0)
                {
                    position = new Vector2(_startPosition.x, _startPosition.y - _shiftPosition.y * (i / 3));
                }
                else
                {
                    position.x += _shiftPosition.x;
                }
                GameObject cardUnit = GameObject.Instantiate(_prefabUnit, transform);
                cardUnit.transform.localPosition = position;

                // -1 means the unit isn't in openUnits. Such a card gets a LevelUnit of its id at
                // level 0 and a button that can't be pressed.
                int pos = System.Array.FindIndex(levelUnits, levelUnit => levelUnit.idUnit == info.id);
                CardUnit cardUnitComponent = cardUnit.GetComponent<CardUnit>();
                // Sprites are matched by name to info.name, and Find yields null when none
                // matches. A card for an open unit gets the very LevelUnit object from openUnits,
                // so level changes made through the card land in the player's data.
                cardUnitComponent.Init(System.Array.Find(sprites, sprite => sprite.name.Equals(info.name)), pos >= 0 ? levelUnits[pos] : new LevelUnit { idUnit = info.id }, info.color);
                cardUnitComponent.UnChecked();
                cardUnit.GetComponent<Button>().interactable = pos >= 0;
                _cards.Add(cardUnitComponent);
            }
        }

        public void SetDefaultUnit(int idUnit)
        {
            // Matches on LevelUnit.idUnit, which a locked card holds too, at level 0.
            CardUnit defaultUnitCard = System.Array.Find(_cards.ToArray(), unitCard => unitCard.LevelUnit.idUnit == idUnit);
            if (defaultUnitCard != null)
            {
                ClickCardUnit(defaultUnitCard);
            }
        }

        private void ClickCardUnit(CardUnit cardUnit)
        {

            // All cards are unchecked first, so only one outline stays on.
            _cards.ForEach(localCard => localCard.UnChecked());

            InitInfoPersonCharacter initInfo = System.Array.Find(GameData.Instance.InitInfoPersonsCharacter, info => info.id == cardUnit.LevelUnit.idUnit);
            cardUnit.Checked();
            // Passes the card's own LevelUnit, which the panel and the manager then share.
            Messenger<InitInfoPersonCharacter, LevelUnit>.Broadcast(ALL_UNIT_CLICK_UNIT, initInfo, cardUnit.LevelUnit);
        }

        public void UpdateCard(LevelUnit levelUnit)
        {
            CardUnit cardUnit = _cards.Find(card => card.LevelUnit.idUnit == levelUnit.idUnit);
            cardUnit.SetLevel(levelUnit.level);
            // A card becomes pressable once its level is above 0.
            cardUnit.GetComponent<Button>().interactable = levelUnit.level > 0;
        }
    }
}
