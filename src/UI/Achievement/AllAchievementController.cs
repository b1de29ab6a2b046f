/*
 * Builds the achievement grid. Ids are laid out three per row: each row is a new instance of the
 * row prefab under the content object, and each cell is an AchievementItem given its id and open
 * count. Start builds the grid once, and ReloadContent destroys the tracked rows and builds it
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Achievement
{
    public class AllAchievementController : MonoBehaviour
    {
        [SerializeField] private GameObject _rowPrefab;
        [SerializeField] private GameObject _itemPrefab;
        [SerializeField] private GameObject _content;

        /// <summary>
        /// Tracks the created rows so ReloadContent can destroy them; the items go with their row.
        /// </summary>
        private List<GameObject> _rows;

        private void Awake()
        {
            _rows = new List<GameObject>();
        }

        public void ReloadContent()
        {
            for (int i = _rows.Count-1; i >= 0 ; i--)
            {
                Destroy(_rows[i]);
            }
            
            _rows.Clear();

            InitContent(GameAchievement.Instance.Ids);
        }

        private void Start()
        {
            InitContent(GameAchievement.Instance.Ids);
        }

        private void InitContent(int[] achievementIds)
        {
            // The prefab here is only a placeholder. i = 0 satisfies i % 3 == 0, so a real row is
            // created before any item. Example: 7 ids make rows at i = 0, 3 and 6, holding 3, 3
            // and 1 items.
            GameObject row = _rowPrefab;

            for (var i = 0; i < achievementIds.Length; i++)
            {
                if (i % 3 == 0)
                {
                    row = Instantiate(_rowPrefab, _content.transform);
                    _rows.Add(row);
                }

                var achievementId = achievementIds[i];

                Instantiate(_itemPrefab, row.transform).GetComponent<AchievementItem>()
                    .Init(achievementId, GameAchievement.Instance.GetCountAchievementById(achievementId));
            }

            // Vector2.one scrolls to the top, and to the right, after building.
            GetComponent<ScrollRect>().normalizedPosition = Vector2.one;

        }
    }
}
