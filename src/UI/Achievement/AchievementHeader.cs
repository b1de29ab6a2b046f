/*
 * Header text that shows how many achievements are open out of all ids. It is filled in Start and
 * again whenever Show is called from outside.
 */
using UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Achievement
{
    public class AchievementHeader : MonoBehaviour
    {
        private Text _text;

        /// <summary>
        /// _text is set here, so Show must not run before Start.
        /// </summary>
        private void Start()
        {
            _text = GetComponent<Text>();
            Show();
        }

        public void Show()
        {
            // Example: 12 ids, of which 5 have a count above zero, give the header label followed
            // by "5/12".
            _text.text = $"{GameLabel.Instance.ModalPanelsLabel.headerAchievements} {GetCountOpen(GameAchievement.Instance.Ids)}/{GameAchievement.Instance.Ids.Length}";
        }

        private int GetCountOpen(int[] achievementIds)
        {
            int count = 0;
            for (int j = 0; j < achievementIds.Length; j++)
            {
                if (GameAchievement.Instance.GetCountAchievementById(achievementIds[j]) > 0)
                {
                    count++;
                }
            }

            return count;
        }
    }
}
