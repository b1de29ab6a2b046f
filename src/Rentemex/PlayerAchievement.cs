/*
 * Serializable player progress: coins, unlocked units with their levels, up to three units
 * attached to slots, the current level position and a speed setting. InitNewGame sets the starting
 * state. AttachedUnit reads attachedIdUnits, so that array must already exist, as InitNewGame
 * creates it.
 */
using System;

namespace Rentemex
{
    [Serializable]
    public class PlayerAchievement 
    {
        private int coin;

        public LevelUnit[] openUnits;
        public int[] attachedIdUnits;
        public int currentGroupLevel;
        public int currentNumberLevel;

        public int speed_x2;

        public string GetCoinStr()
        {
            return coin.ToString("N0");
        }
        public int Coin
        {
            get
            {
                return coin;
            }
            set
            {
                this.coin = value;
            }
        }


        public void AddCoin(int value)
        {
            // Negative values are added directly. A positive value is added only when int.MaxValue
            // - value exceeds coin; otherwise coin is set to int.MaxValue. For example, coin =
            // int.MaxValue - 5 plus 10 gives int.MaxValue.
            if(value < 0 || (int.MaxValue - value) > coin)
            {
                coin += value;
            }
            else
            {
                coin = int.MaxValue;
            }
        }

        public void InitNewGame(int coin, int speed_x2)
        {
            this.coin = coin;
            openUnits = new LevelUnit[] 
			{ 
				new LevelUnit() {idUnit = 1, level = 1},
				new LevelUnit() {idUnit= 4, level = 1}
			};
            attachedIdUnits = new int[0];
            this.currentGroupLevel = 0;
            this.currentNumberLevel = 0;

            this.speed_x2 = speed_x2;

        }

        public bool AttachedUnit(int id, int indexInsert = 0)
        {
            // Only slot indices up to 2 are accepted. Resize fills any newly added slots with 0.
            if(indexInsert > 2)
            {
                return false;
            }
            // перезинакуємо массив
            if (attachedIdUnits.Length < indexInsert + 1)
            {
                Array.Resize(ref attachedIdUnits, indexInsert + 1);
            }

            // вставляємо в него новий юніт
            // якшо юніт был в каком то слотиє то удаляєм
            int indexOld = Array.IndexOf(attachedIdUnits, id);
            // An id already in another slot trades places. With [1,4,0], attaching 4 at index 0
            // puts 1 in slot 1 and 4 in slot 0, giving [4,1,0].
            if (indexOld >= 0 && indexInsert!= indexOld)
            {
                attachedIdUnits[indexOld] = attachedIdUnits[indexInsert];
            }


            attachedIdUnits[indexInsert] = id;

            return true;
        }

        public string GetGroupLevel()
        {
            // For example, group 2 and number 3 give "2_3".
            return String.Format("{0}_{1}", currentGroupLevel, currentNumberLevel);
        }
    }

}
