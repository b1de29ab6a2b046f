/*
 * Pairs an achievement id with how many times it was opened; the count defaults to 1.
 */
namespace UI.Achievement
{
    public class AchievementToCount
    {
        public AchievementToCount(int id, int count = 1)
        {
            Id = id;
            Count = count;
        }

        public int Id { get; set; }
        public int Count { get; set; }
    }
}
