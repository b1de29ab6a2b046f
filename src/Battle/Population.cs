/*
 * Counts how many units of one type were created and how many died; both start at the given values
 * and only ever rise by one.
 */
namespace Battle
{
    public class Population
    {
        private int countCreate;
        private int countDead;

        public Population(int countCreate, int countDead)
        {
            this.countCreate = countCreate;
            this.countDead = countDead;
        }

        public int CountCreate { get => countCreate; }
        public int CountDead { get => countDead; }

        public void incrementCreate()
        {
            countCreate++;
        }

        public void incrementDead()
        {
            countDead++;
        }
    }
}
