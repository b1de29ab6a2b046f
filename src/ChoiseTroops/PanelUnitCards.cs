/*
 * Builds a row of unit cards from a prefab under this panel, sets the panel title, and returns
 * each card's T component in input order. A card's sprite is the one whose name equals the name of
 * the character whose id matches the unit id. A null unit array gives an empty row and an empty
 * result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ChoiseTroops
{
    public class PanelUnitCards : MonoBehaviour
    {
        [SerializeField] private GameObject _prefabUnitCard; // картачка юнита
        [SerializeField] private Vector2 _shiftPosition = new Vector2(300f, 0); // Смещение позиции карточки юнита 
        public T[] Init<T>(string title, Sprite[] sprites, LevelUnit[] levelUnits) where T : CardUnit
        {
            var cardUnitsList = new List<T>();
            GetComponentInChildren<Text>().text = title;
            if (levelUnits != null)
            {
                // Centres the row: 3 units with a 300 shift start at x = -300, so the cards sit at
                // -300, 0 and 300, all at y -50.
                var shiftCenter = new Vector2(-(levelUnits.Length - 1) * _shiftPosition.x / 2, -50f);
                for (var i = 0; i < levelUnits.Length; i++)
                {
                    // When no character matches, for example an empty slot with id 0, the card
                    // gets a null sprite.
                    var infoPersonCharacter = Array.Find(GameData.Instance.InitInfoPersonsCharacter, pc => pc.id == levelUnits[i].idUnit);
                    var card = Instantiate(_prefabUnitCard, transform);
                    card.transform.localPosition = shiftCenter + i * _shiftPosition;
                    var unit = card.GetComponent<T>();
                    unit.Init(infoPersonCharacter == null ? null : Array.Find(sprites, sprite => sprite.name.Equals(infoPersonCharacter.name)), levelUnits[i]);
                    cardUnitsList.Add(unit);
                }
            }
            return cardUnitsList.ToArray();
        }
    }
}
