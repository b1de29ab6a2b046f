/*
 * Shows the achievements opened in one battle as small tiles under this object, and hides itself
 * when nothing was opened.
 */
using UnityEngine;

namespace UI.Achievement
{
    public class OpenAchievementController : MonoBehaviour
    {
        [SerializeField] private GameObject _achievementSmallPrefab;


        public void ShowAchievements(AchievementToCount[] achievementsAndCount)
        {
            int countSum = 0;
            for (var i = 0; i < achievementsAndCount.Length; i++)
            {


                var count = achievementsAndCount[i].Count;
                // Entries with a count of 0 get no tile but still add to the sum. Example: counts
                // 0, 2 and 1 give two tiles and a sum of 3, so the panel stays active.
                if (count > 0)
                {
                    AchievementItem achievementItem = Instantiate(_achievementSmallPrefab, transform).GetComponent<AchievementItem>();

                    achievementItem.Init(achievementsAndCount[i].Id, achievementsAndCount[i].Count);
                }

                countSum += count;
            }

            gameObject.SetActive(countSum > 0);
        }


    }
}
