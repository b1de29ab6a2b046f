/*
 * Builds up to three unit progress bars and tracks which one is selected. Only the selected bar
 * runs. When it reports PROGRESS_BAR_FINISHED, PROGRESS_BAR_DONE is broadcast with the selected
 * index and that bar's count rises. A click on another bar switches the selection and broadcasts
 * PROGRESS_BAR_SWITH. Init must run before any bar message or CountDecrement.
 */
using System;
using System.Collections.Generic;
using Battle.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class ProgressBarController : MonoBehaviour
    {
        public const string PROGRESS_BAR_DONE = "PROGRESS_BAR_DONE";
        public const string PROGRESS_BAR_SWITH = "PROGRESS_BAR_SWITH";
        public const string PROGRESS_BAR_REPEAT_SELECT = "PROGRESS_BAR_REPEAT_SELECT";

        [SerializeField] private GameObject _prefabProgressBar;
        [SerializeField] private Vector2 _shift = new Vector2(200, 0);

        /// <summary>
        /// Maps character id to bar index. It is filled in Init, so CountDecrement throws for an id
        /// not among the first three prefabs.
        /// </summary>
        private Dictionary<int, int> _unitToProgressBar;
        private ProgressBar[] _progressBars;
        private int _indexSelectProgressBar;

        private void Awake()
        {
            Messenger<ProgressBar>.AddListener("PROGRESS_BAR_CLICK", PlayerClickSelectUnit);
            Messenger<ProgressBar>.AddListener("PROGRESS_BAR_FINISHED",IncrementSelectUnitInProgressBar);
        }

        private void OnDestroy()
        {
            Messenger<ProgressBar>.RemoveListener("PROGRESS_BAR_CLICK",PlayerClickSelectUnit);
            Messenger<ProgressBar>.RemoveListener("PROGRESS_BAR_FINISHED",IncrementSelectUnitInProgressBar);
        }

        public void Init(PrefabInfo[] prefabUnits)
        {
            _unitToProgressBar = new Dictionary<int, int>();
            Sprite[] imageSprites = Resources.LoadAll<Sprite>("Sprites/BattleUnits/");
            // Bars are centred on this object. With the default shift (200,0) and three bars,
            // delta is (-200,0), so the bars sit at x = -200, 0 and 200.
            int countProgressBar = prefabUnits.Length > 3 ? 3 : prefabUnits.Length;
            _progressBars = new ProgressBar[countProgressBar];
            var delta = -_shift / 2 * (countProgressBar - 1);
            for (int i = 0; i < countProgressBar; i++)
            {
                // The sprite is matched to the character's name; if none matches, Find returns
                // null.
                Sprite characterSprite =
                    Array.Find(imageSprites, uSprite => uSprite.name.Equals(prefabUnits[i].character.name));
                _progressBars[i] =
                    Instantiate(_prefabProgressBar, transform).GetComponentInChildren<ProgressBar>();
                _progressBars[i].transform.parent.localPosition = delta + _shift * i;
                _progressBars[i]
                    .Init(prefabUnits[i].character.timeCreate, characterSprite, prefabUnits[i].character.color);
                // Dictionary.Add throws if two of the first three prefabs share an id.
                _unitToProgressBar.Add(prefabUnits[i].character.id, i);
            }

            _indexSelectProgressBar = 0;
            _progressBars[_indexSelectProgressBar].Run();
        }

        public void CountDecrement(int id)
        {
            _progressBars[_unitToProgressBar[id]].CountDecrement();
        }

        /// <summary>
        /// The finished bar passed in is ignored; the selected bar is credited instead.
        /// </summary>
        private void IncrementSelectUnitInProgressBar(ProgressBar progressBar)
        {
            //emmit make unit
            Messenger<int>.Broadcast(PROGRESS_BAR_DONE, _indexSelectProgressBar);
            _progressBars[_indexSelectProgressBar].CountIncrement();
        }

        private void PlayerClickSelectUnit(ProgressBar progressBar)
        {
            int indexProgressBar = Array.FindIndex(_progressBars, bar => bar == progressBar);
            // Clicking the selected bar only broadcasts PROGRESS_BAR_REPEAT_SELECT, which
            // BattleManager counts as a missed click.
            if (indexProgressBar == _indexSelectProgressBar)
            {
                Messenger.Broadcast(PROGRESS_BAR_REPEAT_SELECT);
                return;
            }
            
            
            // The old bar stops before the new one runs. The index is updated before the
            // broadcast, so listeners receive the new selection.
            _progressBars[_indexSelectProgressBar].Stop();
            _progressBars[indexProgressBar].Run();
            _indexSelectProgressBar = indexProgressBar;
            //emmit switch unit
            Messenger<int>.Broadcast(PROGRESS_BAR_SWITH, _indexSelectProgressBar);
        }
    }
}
