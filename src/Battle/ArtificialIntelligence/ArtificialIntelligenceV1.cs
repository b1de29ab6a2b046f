/*
 * Chooses the enemy unit type to spawn next by countering whichever player unit type is most
 * numerous. Init builds a fixed player-to-enemy counter table from _weightMatrix. It also records
 * the strongest enemy as a fallback and zeroes the per-type counts. Add and Remove must then track
 * every spawn and death. NextEnemy combines those counts with the table and returns an index into
 * the enemy array given to Init.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;

namespace Battle.ArtificialIntelligence
{
    public class ArtificialIntelligenceV1 : IArtificialIntelligence
    {
        private Hashtable _dictionaryTypePlayer;
        private Hashtable _dictionaryTypeEnemy;
        private PersonCharacter[] _characterEnemyUnits;
        /// <summary>
        /// Index of the first enemy with the highest power, used as NextEnemy's fallback result.
        /// </summary>
        private int _indexMaxPowerEnemyUnits;
        private Hashtable _tacticka;
        /// <summary>
        /// Net result of enemy Add and Remove calls; Init does not reset it.
        /// </summary>
        private int _summaAllEnemy;

        //типы юнитов [враги][игроки]
        private readonly int[,] _weightMatrix =
        {
            {5, 2, 8, 9, 7, 6, 8, 5, 2, 4, 3, 1},
            {8, 5, 1, 7, 9, 6, 8, 5, 3, 3, 2, 4},
            {2, 8, 5, 6, 7, 9, 8, 5, 4, 1, 4, 3},
            {1, 3, 4, 5, 2, 8, 5, 2, 8, 6, 7, 9},
            {3, 1, 3, 8, 5, 2, 5, 3, 8, 7, 9, 6},
            {4, 4, 1, 2, 8, 5, 5, 4, 8, 9, 6, 7},
            {1, 2, 1, 5, 5, 5, 5, 1, 9, 6, 7, 8},
            {5, 5, 5, 9, 7, 6, 8, 5, 2, 1, 1, 1},
            {9, 7, 6, 2, 2, 1, 2, 8, 5, 5, 5, 5},
            {6, 7, 9, 4, 3, 1, 4, 8, 5, 5, 2, 8},
            {7, 9, 6, 3, 2, 4, 3, 9, 5, 8, 5, 2},
            {9, 6, 7, 1, 4, 3, 2, 9, 5, 2, 8, 5}
        };

        /// <summary>
        /// For each player type, picks the enemy whose weight against it is the largest share of
        /// that enemy's summed weight over all player types, so an enemy that is strong against
        /// everything is not chosen everywhere. Example with enemy ids 1,2 and player ids 1,2: the
        /// sums are 7 and 13. Player 1 gets 5/7≈0.71 over 8/13≈0.62, so enemy 1. Player 2 gets
        /// 5/13≈0.38 over 2/7≈0.29, so enemy 2. Ids must be 1..12 to index the matrix.
        /// </summary>
        private void InitTacktika(PersonCharacter[] characterEnemyUnits, PersonCharacter[] characterPlayerUnits)
        {
            int[] typeWeightMatrix = new int[characterEnemyUnits.Length];
            _tacticka = new Hashtable();
            float alfaFirst = 0;
            int indexEnemy = 0;

            //расчет самой выгодной комбинации
            for (int i = 0; i < typeWeightMatrix.Length; i++)
            {
                for (int j = 0; j < characterPlayerUnits.Length; j++)
                {
                    // Every matrix entry is at least 1, so these sums are positive whenever there
                    // are players.
                    typeWeightMatrix[i] += _weightMatrix[characterEnemyUnits[i].id - 1, characterPlayerUnits[j].id - 1];
                }
            }
            for (int j = 0; j < characterPlayerUnits.Length; j++)
            {
                alfaFirst = 0;
                for (int i = 0; i < typeWeightMatrix.Length; i++)
                {
                    var alfa = (float) _weightMatrix[characterEnemyUnits[i].id - 1, characterPlayerUnits[j].id - 1] /
                               typeWeightMatrix[i];
                    {
                        if (alfa > alfaFirst)
                        {
                            alfaFirst = alfa;
                            indexEnemy = i;
                        }
                    }
                }

                //для одинаковых добавить 
                if (_tacticka.ContainsValue(characterEnemyUnits[indexEnemy]))
                {
                    int firstIndexEnemy = indexEnemy;
                    alfaFirst = 0;
                    for (int l = 0; l < typeWeightMatrix.Length; l++)
                    {
                        if (l == firstIndexEnemy) continue;
                        var alfa = (float) _weightMatrix[characterEnemyUnits[l].id - 1, characterPlayerUnits[j].id - 1] /
                                   typeWeightMatrix[l];
                        {
                            if (alfa > alfaFirst)
                            {
                                alfaFirst = alfa;
                                indexEnemy = l;
                            }
                        }
                    }
                }


                // Throws if the same player object appears twice.
                _tacticka.Add(characterPlayerUnits[j], characterEnemyUnits[indexEnemy]);
            }
        }

        public void Init(PersonCharacter[] characterEnemyUnits, PersonCharacter[] characterPlayerUnits)
        {
            //поиск индекса самого сильного юнита (на случай его выбора противником)
            var powerMax = characterEnemyUnits.Max(pc => pc.power);
            _indexMaxPowerEnemyUnits = Array.FindIndex(characterEnemyUnits, ceu => ceu.power == powerMax);


            InitTacktika(characterEnemyUnits, characterPlayerUnits);

            _characterEnemyUnits = characterEnemyUnits;
            _dictionaryTypePlayer = new Hashtable();
            _dictionaryTypeEnemy = new Hashtable();
            //добавление юнитов
            for (int i = 0; i < characterPlayerUnits.Length; i++)
            {
                if (!_dictionaryTypePlayer.ContainsKey(characterPlayerUnits[i]))
                {
                    _dictionaryTypePlayer.Add(characterPlayerUnits[i], 0);
                }
            }
            for (int i = 0; i < characterEnemyUnits.Length; i++)
            {
                if (!_dictionaryTypeEnemy.ContainsKey(characterEnemyUnits[i]))
                {
                    _dictionaryTypeEnemy.Add(characterEnemyUnits[i], 0);
                }
            }
        }


        public void Add(PersonCharacter person, bool isPlayer)
        {
            if (isPlayer)
            {
                _dictionaryTypePlayer[person] = (int) _dictionaryTypePlayer[person] + 1;
            }
            else
            {
                _dictionaryTypeEnemy[person] = (int) _dictionaryTypeEnemy[person] + 1;
                _summaAllEnemy += 1;
            }
        }

        public void Remove(PersonCharacter person, bool isPlayer)
        {
            if (isPlayer)
            {
                _dictionaryTypePlayer[person] = (int) _dictionaryTypePlayer[person] - 1;
            }
            else
            {
                // Unknown enemies are ignored here. Player removals have no such check and throw
                // for unknown keys.
                if (_dictionaryTypeEnemy.Contains(person))
                {
                    _dictionaryTypeEnemy[person] = (int) _dictionaryTypeEnemy[person] - 1;
                    _summaAllEnemy -= 1;
                }
            }
        }

        /// <summary>
        /// Starting at -1 lets a zero count win. Ties go to the first entry the Hashtable
        /// enumerates.
        /// </summary>
        private PersonCharacter GetPlayerPersonCountMax()
        {
            PersonCharacter personCharacter = null;
            int count = -1;
            foreach (DictionaryEntry element in _dictionaryTypePlayer)
            {
                if ((int) element.Value > count)
                {
                    count = (int) element.Value;
                    personCharacter = (PersonCharacter) element.Key;
                }
            }
            return personCharacter;
        }

        public int NextEnemy()
        {
            var playerPersonCountMax = GetPlayerPersonCountMax();
            // Strongest-enemy fallback when the top player type has none alive or has no counter.
            if (playerPersonCountMax == null || (int) _dictionaryTypePlayer[playerPersonCountMax] == 0
                || _tacticka[playerPersonCountMax] == null)
            {
                return _indexMaxPowerEnemyUnits;
            }

            PersonCharacter enemyPerson = (PersonCharacter) _tacticka[playerPersonCountMax];
            // A "throw" counter that already makes up more than 40% of live enemies (e.g. 3 of 5
            // is 0.6) gives a random index instead. With no live enemies this is 0/0, NaN, and the
            // test fails.
            if ((enemyPerson.type.Equals("throw")) && ((int) _dictionaryTypeEnemy[enemyPerson]) * 1f / _summaAllEnemy > 0.4f)
            {
                // The int overload excludes its upper bound, so any enemy index can come out.
                return UnityEngine.Random.Range(0, _characterEnemyUnits.Length);
            }

            // Not found (-1) also falls back to the strongest enemy.
            var indexEnemy = Array.FindIndex(_characterEnemyUnits, pc => pc.Equals(enemyPerson));
            {
                return indexEnemy < 0 ? _indexMaxPowerEnemyUnits : indexEnemy;
            }
        }
    }
}
