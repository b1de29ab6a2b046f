using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Battle.ArtificialIntelligence;
using Characters.Controller;
using Characters.CharacterPerson;

namespace Battle.Manager
{
    /// <summary>
    /// Runs one battle: spawns units for both sides, re-targets them every frame by squared
    /// distance weighted by type advantage, and ends the battle when a side has no units left and a
    /// foe stands on its base.
    /// </summary>
    public class UnitManager : MonoBehaviour
    {
        private readonly Characters.CharacterPerson.ICalculatePersonCharacterService _personCharacterService = new Characters.CharacterPerson.PersonCharacterService();

        public const string DEATH_ENEMY_UNIT = "DEATH_ENEMY_UNIT";
        public const string BATTLE_END = "BATTLE_END";

        private InfoLevel _infoLevel;
        private LevelUnit[] _inputPlayerUnits;

        /// <summary>
        /// Side length of the square distance matrix; it grows by 50 whenever either side's unit
        /// count reaches it, so it never shrinks within a battle.
        /// </summary>
        private int _maximumUnitStack = 100;

        // матрица расстояний между персонажами игрока и противника для рбычисления соперника с минимальным растоянием относительно игрока
        private float[,] _matrDistance;

        private IArtificialIntelligence _artificialIntelligence;
        private PrefabInfo[] _prefabEnemyUnits;
        private PrefabInfo[] _prefabPlayerUnits;

        // точки появления юнитов игрока и противника
        private Targer _targetPlayer;
        private Targer _targetEnemy;

        // список существующих юнитов
        private List<UnitDescripter> _playerUnits;
        private List<UnitDescripter> _enemyUnits;

        /// <summary>
        /// Seconds a dead unit stays in the scene before its object is destroyed, so its death can
        /// still be seen.
        /// </summary>
        [SerializeField]
        private readonly float _writeTimeDestroyUnit = 4f;

        private bool _battleEnd;

        private readonly StatisticBattle _statisticBattle = new StatisticBattle();
        [SerializeField]
        private bool _isDebug = false;

        // коеффициент умноения здоровья у персоонажей типа босс 
        [SerializeField]
        private readonly float _keffHealthBoss = 10f;

        // словари доминат каждого вида противника каждого вида юнитов
        private readonly Dictionary<int, Dictionary<int, float>> _unitDominantsEnemy = new Dictionary<int, Dictionary<int, float>>();

        /// <summary>
        /// Once the battle has ended nothing runs here, so BATTLE_END is broadcast only on the
        /// frame the end is detected.
        /// </summary>
        void Update()
        {
            if (IsBattleEnd())
            {
                return;
            }

            if (Strategy())
            {
                Messenger<bool>.Broadcast(BATTLE_END, IsWinner());

            }
        }

        private void DebugSetup()
        {
            _infoLevel = new InfoLevel();
            _infoLevel.units = new LevelUnit[]
            {
                new LevelUnit(){idUnit = 4,level = 3},
                new LevelUnit(){idUnit = 5,level = 3},
                new LevelUnit(){idUnit = 6,level = 3}
        };
            _inputPlayerUnits = new LevelUnit[]
            {
                new LevelUnit(){idUnit = 1,level = 5},
                new LevelUnit(){idUnit = 2,level = 5},
                new LevelUnit(){idUnit = 3,level = 5},
        };
        }

        public bool IsBattleEnd()
        {
            return _battleEnd;
        }

        /// <summary>
        /// Must be called before the first Update, since Strategy reads the lists and matrix built
        /// here. With debug on, the level and player units passed in are replaced by fixed test
        /// data.
        /// </summary>
        public void Init(InfoLevel infoLevel, LevelUnit[] inputPlayerUnits, Transform transformTargetPlayer, Transform transformTargetEnemy)
        {
            _infoLevel = infoLevel;
            _inputPlayerUnits = inputPlayerUnits;

            if (_isDebug == true)
            {
                DebugSetup();
            }

            _targetPlayer = new Targer(transformTargetPlayer);
            _targetEnemy = new Targer(transformTargetEnemy);
            _playerUnits = new List<UnitDescripter>();
            _enemyUnits = new List<UnitDescripter>();
            _matrDistance = new float[_maximumUnitStack, _maximumUnitStack];

            InitPrefabUnits();

            // Needs at least one player prefab, or indexing element 0 throws.
            _targetPlayer.meshRenderer.material.color = _prefabPlayerUnits[0].character.color;
        }

        // ТС метод добавляет словари с доминатами к юнитам
        private void AddUnitDominantsEnemy(params PrefabInfo[] units)
        {
            // Each unit id is added only once, so later calls for the same id keep the first
            // table. A defence below zero gets no entry, and the id then keeps the neutral weight
            // 1. For example a defence of 0.3 is stored as 0.7.
            for (int i = 0; i < units.Length ; ++i)
            {
                PersonCharacter prefabCharacter = units[i].character;

                if (_unitDominantsEnemy.ContainsKey(prefabCharacter.id) == true)
                {
                    continue;
                }

                Dictionary<int, float> enemyDominants = new Dictionary<int, float>();

                for (int j = 0; j < prefabCharacter.defences.Length; j++)
                {
                    if (prefabCharacter.defences[j].defence < 0)
                    {
                        continue;
                    }

                    enemyDominants.Add(prefabCharacter.defences[j].id, 1f - prefabCharacter.defences[j].defence);
                }

                _unitDominantsEnemy.Add(prefabCharacter.id, enemyDominants);
            }
        }

        public PrefabInfo[] GetPrefabPlayerUnits()
        {
            return _prefabPlayerUnits;
        }

        // На основе подготовленных объектов ТС метод инициализирует библиотеку префабов, с помощью библиотеки формируется элемент для выбора юнита
        private void InitPrefabUnits()
        {
            // The enemy prefabs are built before the AI and advantage tables that read them, and
            // the spawn coroutines start last.
            Transform[] transforms = Resources.LoadAll<Transform>("Prefabs/Units/");

            _prefabEnemyUnits = InitPrefabUnits(_infoLevel.units, transforms);
            _prefabPlayerUnits = InitPrefabUnits(_inputPlayerUnits, transforms);

            _artificialIntelligence = new ArtificialIntelligenceV1();
            _artificialIntelligence.Init(_prefabEnemyUnits.Select(pref => pref.character).ToArray(), _prefabPlayerUnits.Select(pref => pref.character).ToArray());

            AddUnitDominantsEnemy(_prefabEnemyUnits);
            AddUnitDominantsEnemy(_prefabPlayerUnits);

            StartCoroutine(CreateBoss(GetBoss(transforms)));
            StartCoroutine(CreateBot());
        }

        // ТС метод инициадизирует библиотеку префабов
        private PrefabInfo[] InitPrefabUnits(LevelUnit[] inputUnits, Transform[] prefabs)
        {
            // Prefabs are matched by the character name, so a missing prefab or id leaves a null
            // field that only fails later, when a unit is spawned.
            var prefabUnits = new PrefabInfo[inputUnits.Length];

            for (int i = 0; i < inputUnits.Length; i++)
            {
                InitInfoPersonCharacter initInfo = Array.Find(GameData.Instance.InitInfoPersonsCharacter, character => character.id == inputUnits[i].idUnit);

                prefabUnits[i] = new PrefabInfo
                {
                    prefab = Array.Find(prefabs, prefab => prefab.name.Equals(initInfo.name)),
                    character = _personCharacterService.CalculatePersonCharacterLevel(initInfo, inputUnits[i].level)
                };
            }

            return prefabUnits;
        }

        // ТС метод возвращает информацию о префабе босса уровня
        private PrefabInfo GetBoss(Transform[] prefabs)
        {
            // A missing boss or an id of zero or less means the level has no boss, and CreateBoss
            // then does nothing.
            if (_infoLevel.boss == null || _infoLevel.boss.idUnit <= 0)
            {
                return null;
            }

            InitInfoPersonCharacter personCharacterInit = Array.Find(GameData.Instance.InitInfoPersonsCharacter, character => character.id == _infoLevel.boss.idUnit);
            var bossInfo = new PrefabInfo
            {
                prefab = Array.Find(prefabs, prefab => prefab.name.Equals(personCharacterInit.name)),
                character = _personCharacterService.CalculatePersonCharacterLevel(personCharacterInit, _infoLevel.boss.level)
            };

            // With the factor of 10, a boss with 120 health gets 1200.
            bossInfo.character.health = (int)(bossInfo.character.health * _keffHealthBoss); // коефициент улучшающий здоровье босса 

            // увеличение времени создания юнита
            bossInfo.character.timeCreate *= 3f;

            // добавление словаря с доминатами для использования стратегии
            AddUnitDominantsEnemy(bossInfo);

            return bossInfo;
        }

        // ТС метод создает босса уровня, запускается при инициализации префабов
        private IEnumerator CreateBoss(PrefabInfo prefabInfo, float keffScale = 1.5f)
        {
            // The boss is spawned once, after its stretched spawn time, alongside the normal enemy
            // spawn loop.
            if (prefabInfo == null)
            {
                yield break;
            }

            yield return new WaitForSeconds(prefabInfo.character.timeCreate);  // ожидание перед созданием босса

            UnitDescripter boss = CreateUnit(prefabInfo, _targetEnemy.position, _targetPlayer.transform);  // создание босса
            boss.transform.localScale *= keffScale;  // увеличение размеров модели
            // возможность превдолевать препятствия
            NavMeshAgent agent = boss.transform.GetComponent<NavMeshAgent>();
            // In NavMesh avoidance a lower priority value wins, so other agents give way to the
            // boss.
            agent.avoidancePriority = 1;

            // увеличение размеров снаряда
            if (boss.character is AIDistanceController)
            {
                ((AIDistanceController)boss.controller).SetKeffScaleShell(keffScale);
            }
            
            _enemyUnits.Add(boss); // добавление босса в список существующих врагов
            _statisticBattle.IncrementCreatedUnit(prefabInfo.character.id);  // занесение босса в статистику юнитов
        }

        // метод удаляет игровЫЕ объектЫ с основой Transform
        private void DeleteUnits(List<UnitDescripter> units)
        {
            for (int i = 0; i < units.Count; i++)
            {
                // Destroys at once rather than after the death delay; this is used to clear the
                // losing side when the battle ends.
                Destroy(units[i].transform.gameObject, 0f);
            }
        }

        // ТС сопрограмма создания юнитов противника до окончания боя
        public IEnumerator CreateBot()
        {
            // The enemy base is coloured as soon as the next unit is chosen, so it shows what is
            // coming during the wait.
            while (!_battleEnd)
            {
                int indexNext = _artificialIntelligence.NextEnemy();

                // Цвет появлеющих юнитов
                _targetEnemy.meshRenderer.material.color = _prefabEnemyUnits[indexNext].character.color;

                yield return new WaitForSeconds(_prefabEnemyUnits[indexNext].character.timeCreate);

                // The battle may have ended during the wait, so no unit is spawned after the end.
                if (_battleEnd)
                {
                    break;
                }

                _enemyUnits.Add(CreateUnit(_prefabEnemyUnits[indexNext], _targetEnemy.position, _targetPlayer.transform));

                _artificialIntelligence.Add(_prefabEnemyUnits[indexNext].character, false);
                _statisticBattle.IncrementCreatedUnit(_prefabEnemyUnits[indexNext].character.id);  // сбор статистики по созданым юнитам
            }
        }

        // ТС метод вызывается при каждом появлении юнита, метод входит в механизм взаимодействия юнитов
        //метод получает индекс юнита в массиве с префабами
        public void CreatePlayerUnit(int indexUnits)
        {
            if (_battleEnd)
            {
                return;
            }

            // The index must be valid for the player prefab array; player units are tagged with
            // side true.
            _playerUnits.Add(CreateUnit(_prefabPlayerUnits[indexUnits], _targetPlayer.position, _targetEnemy.transform, true));
            _artificialIntelligence.Add(_prefabPlayerUnits[indexUnits].character, true);
            _statisticBattle.IncrementCreatedUnit(_prefabPlayerUnits[indexUnits].character.id, true);  // сбор статистики по созданым юнитам
        }

        // ТС Метод при нажатии на кнопку смены юнита меняет цвет сущности юнита
        public void SelectPlayerUnit(int index)
        {
            _targetPlayer.meshRenderer.material.color = _prefabPlayerUnits[index].character.color;
        }

        // метод создает юнита на стартовой позиции и задает ему цель и сторону
        private UnitDescripter CreateUnit(PrefabInfo prefabInfo, Vector3 startPosition, Transform target, bool side = false)
        {
            // The shared prefab's position is moved before Instantiate so the copy appears at the
            // spawn point; this changes the prefab object itself.
            prefabInfo.prefab.transform.position = startPosition;
            GameObject go = Instantiate(prefabInfo.prefab.gameObject);
            UnitDescripter unitDescripter = new UnitDescripter(go.transform);
            unitDescripter.controller.SetTarget(target);
            // Each unit gets its own copy of the stats, so damage to one unit does not change the
            // prefab or the other units.
            unitDescripter.character.SetPersonCharacter((PersonCharacter)prefabInfo.character.Clone());
            unitDescripter.character.SetSide(side);

            return unitDescripter;
        }

        // Робот, Для класса Player
        public bool Strategy()
        {
            //Удаление мёртвых юнитов состоящих в списках обоих сторон
            ClearStackUnits(_playerUnits);
            // Dead units are removed first so the distance indices line up with the live lists.
            ClearStackUnits(_enemyUnits);

            // выдление списка определенной длинны
            ResizeMatrDistance();

            // сбор статистики по максимальному количеству юнитов
            _statisticBattle.SetMaxUnits(_playerUnits.Count + _enemyUnits.Count);

            // подсчет ближайшего растояния в юнитах
            CalcDistance();

            // определение ближайши цилей с которыми, юниты сцепятся
            SetTargets();

            // метод победы по захвату базы
            if (IsWinPlayer())
            {
                _battleEnd = true;
                // If both win checks passed in the same frame the enemy result would overwrite
                // this one; in practice the first check needs the enemy list empty and the second
                // needs the player list empty.
                isWinner = true;

                // удаление созданных юнитов игрока
                DeleteUnits(_playerUnits);
            }

            // метод победы по хвату базы
            if (IsWinEnemy())
            {
                _battleEnd = true;
                isWinner = false;

                // удаление созданных противников
                DeleteUnits(_enemyUnits);
            }

            return _battleEnd;
        }

        private bool isWinner = false;

        public bool IsWinner()
        {
            return isWinner;
        }

        // ТС метод для отслеживния длинны массива матрицы
        private void ResizeMatrDistance()
        {
            // если количество юнитов игрока или компьютера равняется или привышает размер матрицы 
            // то размер матрицы увеличивается
            if (Math.Max(_playerUnits.Count, _enemyUnits.Count) >= _maximumUnitStack)
            {
                _maximumUnitStack += 50;
                _matrDistance = new float[_maximumUnitStack, _maximumUnitStack];

                AppMetricaResizeSend(_maximumUnitStack);
            }
        }

        // Отправка данных в аналитику 
        private void AppMetricaResizeSend(int maximumUnitStack)
        {
            BattleManager battleManager = FindObjectOfType<BattleManager>();

            string eventName = "ResizeMatr";
            Dictionary<string, object> eventParameters = new Dictionary<string, object> {
                { "Scence", battleManager.InfoLevel.map },
                { "NewSize", maximumUnitStack },
                { "CurrentGroupGame", battleManager.InfoLevel.GetGroupLevel()},
                { "StatUnitsPlayer", GetStatisticBattle().GetCountPlayerStr()},
                { "StatUnitsEnemy", GetStatisticBattle().GetCountEnemyStr()}
            };
            AppMetricaProxy.ReportEvent(eventName, eventParameters);
        }

        // Проверка на мертвого юнита со стороны игрока или противника
        private void ClearStackUnits(List<UnitDescripter> items)
        {
            // Walks backwards so RemoveAt does not skip the next element.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                IUnitController unitController = items[i].character;
                if (unitController.IsLive() == true)
                {
                    continue;
                }

                // отмечаем мертвого юнита в относительной структуре для использованя искусвтенного интелекта 
                _artificialIntelligence.Remove(unitController.GetPersonCharacter(), unitController.GetSide());

                // отмечаем мертвого юнита в статистике
                _statisticBattle.IncrementDeadUnit(unitController.GetPersonCharacter().id, unitController.GetSide());

                // разосылка сообщения по подписчикам о смерти юнита
                Messenger<IUnitController>.Broadcast(DEATH_ENEMY_UNIT, unitController);

                Transform trans = items[i].transform;
                items.RemoveAt(i);

                // The agent is turned off at once, but the object lives on for the death delay.
                DestroyUnit(trans);
            }
        }

        // метод для уничтожения объектов
        private void DestroyUnit(Transform unit)
        {
            unit.GetComponentInChildren<NavMeshAgent>().enabled = false;
            Destroy(unit.gameObject, _writeTimeDestroyUnit);
        }

        //ТС метод вызывается в методе робот, для вычисления растояния от объекта атаки до цели
        private void CalcDistance()
        {
            for (int p = 0; p < _playerUnits.Count; p++)
            {
                Vector3 playerPos = _playerUnits[p].transform.position;
                for (int e = 0; e < _enemyUnits.Count; e++)
                {
                    // Squared distance avoids a square root; the weighting below multiplies these
                    // squared values.
                    _matrDistance[p, e] = (playerPos - _enemyUnits[e].transform.position).sqrMagnitude;
                }
            }
        }

        // индекс ближайшего соперника со стороны игрока относительно юнита игрока 
        private int GetIndexNextEnemy(int indexPlayer)
        {
            // Starts at enemy 0 with no weight on it and compares every other enemy against the
            // current best. The enemy list must not be empty.
            int indCloser = 0;
            int idPlayerUnit = _playerUnits[indexPlayer].character.GetPersonCharacter().id;

            // коэффициент улучшения урона 
            float keffImproveDamage;

            for (int i = 1; i < _enemyUnits.Count; i++)
            {
                keffImproveDamage = 1;
                Dictionary<int, float> enemyUnitDominants = _unitDominantsEnemy[idPlayerUnit];
                int idEnemy = _enemyUnits[i].character.GetPersonCharacter().id;

                if (enemyUnitDominants.ContainsKey(idEnemy) == true)
                {
                    // The advantage weight is squared here but not for enemy units. For example a
                    // weight of 0.7 gives 0.49, so a favoured foe is chosen while it is less than
                    // about twice as far away.
                    keffImproveDamage = Mathf.Pow(enemyUnitDominants[idEnemy], 2);
                }

                // вычисление ближайшего юнита с учетом доминанты
                if (_matrDistance[indexPlayer, indCloser] * keffImproveDamage > _matrDistance[indexPlayer, i])
                {
                    indCloser = i;
                }
            }

            return indCloser;
        }

        // ТС метод вычисляет индекс ближайшего юнита игрока относительно юнита противника
        private int GetIndexNextPlayer(int indexEnemy)
        {
            int indCloser = 0;
            int idEnemyUnit = _enemyUnits[indexEnemy].character.GetPersonCharacter().id;

            // коэффициент улучшения урона 
            float keffImproveDamage;

            for (int i = 1; i < _playerUnits.Count; i++)
            {
                keffImproveDamage = 1;
                Dictionary<int, float> enemyUnitDominants = _unitDominantsEnemy[idEnemyUnit];
                int idPlayer = _playerUnits[i].character.GetPersonCharacter().id;

                if (enemyUnitDominants.ContainsKey(idPlayer) == true)
                {
                    keffImproveDamage = enemyUnitDominants[idPlayer];
                }

                // вычисление ближайшего юнита с учетом доминанты
                if ( _matrDistance[indCloser, indexEnemy] * keffImproveDamage > _matrDistance[i, indexEnemy])
                {
                    indCloser = i;
                }
            }

            return indCloser;
        }

        //ТС метод, важный метод Находит ближайший юнит к целевому юниту 
        // Робот, после Рассчета растояний
        private void SetTargets()
        {
            //инициализация целей для юнитов противника(компьютера)
            if (_playerUnits.Count == 0)
            {
                // With no player units left, enemies head for the player base.
                for (int i = 0; i < _enemyUnits.Count; i++)
                {
                    // A unit already in combat keeps its target.
                    if (_enemyUnits[i].controller.IsAttack() == true)           // если юнит уже атакует то мы таргет перебивать не можем
                    {
                        continue;
                    }
                    _enemyUnits[i].controller.SetTarget(_targetPlayer.transform);
                }
            }
            else
            {
                for (int i = 0; i < _enemyUnits.Count; i++)
                {
                    // The target is looked up before the attack check, so the search runs even for
                    // units that will be skipped.
                    Transform nextPlayer = _playerUnits[GetIndexNextPlayer(i)].transform;
                    if (_enemyUnits[i].controller.IsAttack() == true)           // если юнит уже атакует то мы таргет перебивать не можем
                    {
                        continue;
                    }

                    _enemyUnits[i].controller.SetTarget(nextPlayer);
                }
            }

            // инициализация целей для юнитов игрока
            if (_enemyUnits.Count == 0)
            {
                for (int i = 0; i < _playerUnits.Count; i++)
                {
                    if (_playerUnits[i].controller.IsAttack() == true)          // если юнит уже атакует то мы таргет перебивать не можем
                    {
                        continue;
                    }

                    _playerUnits[i].controller.SetTarget(_targetEnemy.transform);
                }
            }
            else
            {
                for (int i = 0; i < _playerUnits.Count; i++)
                {
                    Transform nextEnemy = _enemyUnits[GetIndexNextEnemy(i)].transform;
                    if (_playerUnits[i].controller.IsAttack() == true)          // если юнит уже атакует то мы таргет перебивать не можем
                    {
                        continue;
                    }

                    _playerUnits[i].controller.SetTarget(nextEnemy);
                }
            }
        }

        // ТС метод проверяет, достиг ли юнит игрока базы противника
        //ТС метод вызывается в методе Робот
        private bool IsWinPlayer()
        {
            // если юнитов противника не осталось
            if (_enemyUnits.Count != 0)
            {
                return false;
            }

            Collider[] collArray = Physics.OverlapSphere(_targetEnemy.position, 0.9f);
            for (int i = 0; i < collArray.Length; i++)
            {
                Transform unit = UnitHelper.GetUnit(collArray[i]);

                // Colliders that do not belong to a unit are ignored, and so are the base owner's
                // own units.
                if (unit == null || unit.GetComponent<IUnitController>().GetSide() == false)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        // ТС метод проверяет, достиг ли юнит противника базы игрока
        //ТС метод вызывается в методе Робот
        private bool IsWinEnemy()
        {
            if (_playerUnits.Count != 0)
            {
                return false;
            }

            //  в Collider попадают все объекты, соприкасающиеся со сферой у базы игрока
            Collider[] collArray = Physics.OverlapSphere(_targetPlayer.position, 0.9f);
            for (int i = 0; i < collArray.Length; i++)
            {
                Transform unit = UnitHelper.GetUnit(collArray[i]);

                if (unit == null || unit.GetComponent<IUnitController>().GetSide() == true)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        public StatisticBattle GetStatisticBattle()
        {
            return _statisticBattle;
        }
    }
}
