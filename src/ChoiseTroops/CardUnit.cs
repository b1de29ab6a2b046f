using UnityEngine;
using UnityEngine.UI;

namespace ChoiseTroops
{
    /// <summary>
    /// Карточка игрового юнитас уровнем
    /// </summary>
    public class CardUnit : MonoBehaviour
    {
        /// <summary>
        /// Тип юнита, уровень
        /// </summary>
        public LevelUnit LevelUnit { get; private set; }

        /// <summary>
        /// Cards count as equal when their unit ids match, whatever the level.
        /// </summary>
        public override bool Equals(object other)
        {
            var card = other as CardUnit;
            return card != null && card.LevelUnit.idUnit == LevelUnit.idUnit;
        }

        /// <summary>
        /// Инициализация данных для карточки юнита
        /// </summary>
        /// <param name="sprite">Изображение</param>
        /// <param name="levelUnit">Тип и уровень юнита</param>
        public virtual void Init(Sprite sprite, LevelUnit levelUnit)
        {
            LevelUnit = levelUnit;
            // A null sprite leaves the prefab image and color as they are, which shows an empty
            // slot.
            if (sprite != null)
            {
                var image = GetComponent<Image>();
                image.sprite = sprite;
                image.color = Color.white;
            }
            // Level 0 shows no number.
            GetComponentInChildren<Text>().text = levelUnit.level > 0 ? levelUnit.level.ToString() : string.Empty;
        }
    }
}
