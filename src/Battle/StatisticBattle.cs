/*
 * Collects per-battle statistics: created and dead counts per character id for each side, the peak
 * unit count, missed clicks, coin, win flag and elapsed time. UnitManager calls
 * IncrementCreatedUnit on each spawn, IncrementDeadUnit when it removes a dead unit, and
 * SetMaxUnits on every Strategy pass. TimeBattle stays zero until StopBattle runs after
 * StartBattle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    public class StatisticBattle
    {
        /// <summary>
        /// Holds the largest total ever passed to SetMaxUnits; it starts at zero and never
        /// decreases.
        /// </summary>
        private int _maxUnitInScence = 0;

        // результат сражения
        private int _coin = 0;

        // количество промахов
        private int _countMissingClick = 0;

        // победил ли игрок в бою
        private bool _isWin = false;

        // время начала боя
        private float _timeStartBattle;
        // время затраченное на бой
        private float _timeBattle;

        /// <summary>
        /// Keyed by character id; an entry appears on the first creation or death recorded for that
        /// id on that side.
        /// </summary>
        public Dictionary<int, Population> countEnemy = new Dictionary<int, Population>();
        public Dictionary<int, Population> countPlayer = new Dictionary<int, Population>();

        public bool IsWin { get => _isWin; set => _isWin = value; }
        public int Coin { get => _coin; set => _coin = value; }
        public int CountMissingClick { get => _countMissingClick; }
        public float TimeBattle { get => _timeBattle; }

        // получение данных о завершении боя
        public void StopBattle()
        {
            // Real time since startup ignores time scaling, so slowing or pausing the game does
            // not shorten the measured length.
            _timeBattle = Time.realtimeSinceStartup - _timeStartBattle;
        }

        // получение данных о старте боя
        public void StartBattle()
        {
            _timeStartBattle = Time.realtimeSinceStartup;
        }

        public void IncrementCountMissingClick()
        {
            _countMissingClick++;
        }

        // подсчет количества убитых юнитов
        public int GetDeadUnits(Dictionary<int, Population> unitPopulations)
        {
            // Sums deaths over every unit type in the dictionary; an empty dictionary gives zero.
            int count = 0;
            foreach (var type in unitPopulations)
            {
                count += type.Value.CountDead;
            }
            return count;
        }

        // подсчет количества убитых противников
        public int DeadUnitsEnemy()
        {
            return GetDeadUnits(countEnemy);
        }

        // подсчет количества убитых юнитов
        public int DeadUnitsPlayer()
        {
            return GetDeadUnits(countPlayer);
        }

        // записываю максимальное количество юнитов в сцене
        public void SetMaxUnits(int count)
        {
            if(count > _maxUnitInScence)
            {
                _maxUnitInScence = count;
            }
        }

        // получение максимального количества юнитов в сцене
        public int GetMaxUnitInScence()
        {
            return _maxUnitInScence;
        }


        // инкрементация количества юнитов созданных игроком или врагом
        public void IncrementCreatedUnit(int id, bool isPlayer = false)
        {
            // The flag picks the side: true records under the player, false or omitted under the
            // enemy.
            IncrementCreatedUnitInDirection(id, (isPlayer == true) ? countPlayer : countEnemy);
        }

        //инкрементация количества убитых юнитов
        public void IncrementDeadUnit(int id, bool isPlayer = false)
        {
            IncrementDeadUnitInDirection(id, (isPlayer == true) ? countPlayer : countEnemy);
        }

        private void IncrementCreatedUnitInDirection(int id, Dictionary<int, Population> countUnits)
        {
            try
            {
                // An existing entry is incremented in place; a missing id throws
                // KeyNotFoundException, which is caught to create the entry.
                countUnits[id].incrementCreate();
            }
            catch (KeyNotFoundException)
            {
                // The first record of an id starts at one created and zero dead, so the spawn
                // being recorded is counted.
                countUnits.Add(id, new Population(1, 0));
            }
        }

        private void IncrementDeadUnitInDirection(int id, Dictionary<int, Population> countUnits)
        {
            try
            {
                countUnits[id].incrementDead();
            }
            catch (KeyNotFoundException)
            {
                // A death for an id never recorded as created starts at zero created and one dead.
                countUnits.Add(id, new Population(0, 1));
            }
        }

        // формирование данных, интервалов для созданных юнитов
        public Dictionary<string, object> GetCountEnemyStr()
        {
            return ConvertDictionary(countEnemy);
        }

        // формирование данных, интервалов для созданных юнитов
        public Dictionary<string, object> GetCountPlayerStr()
        {
            return ConvertDictionary(countPlayer);
        }

        // формирование данных, интервалов для созданных юнитов
        private Dictionary<string, object> ConvertDictionary(Dictionary<int, Population> dictionary)
        {
            Dictionary<string, object> stringDictionary = new Dictionary<string, object>();
            foreach (var key in dictionary.Keys)
            {
                // Only the created count is reported, passed through Intervals.GetCountInterval;
                // deaths are left out. Id 4 becomes the key "4".
                stringDictionary.Add(key.ToString(), Intervals.Instance.GetCountInterval(dictionary[key].CountCreate));
            }

            return stringDictionary;
        }
    }
}
