/*
 * Keeps a fixed pool of _count PanelUnit slots created once in Awake under this object. Init fills
 * the first slots from the list in order and hides the rest, so entries beyond _count are not
 * shown and an empty list hides every slot.
 */
using System.Collections.Generic;
using UnityEngine;
// ReSharper disable SuggestVarOrType_BuiltInTypes
// ReSharper disable SuggestVarOrType_SimpleTypes

namespace InformationOfHero.Panel
{
    public class PanelUnits : MonoBehaviour
    {
        [SerializeField] 
        private GameObject _prefabPanelUnit;

        [SerializeField] 
        private Vector2 _startPosition;
    
        [SerializeField] 
        private Vector2 _shiftPosition;

        [SerializeField] 
        private int _count;

        private PanelUnit[] _panelUnits;

        void Awake()
        {
            _panelUnits = new PanelUnit[_count];

            for (int i = 0; i < _count; i++)
            {
                _panelUnits[i] = Instantiate(_prefabPanelUnit, transform).GetComponent<PanelUnit>();

                // Slots form a line: with start (0,0) and shift (120,0), slot 2 sits at (240,0).
                _panelUnits[i].transform.localPosition = _startPosition + i * _shiftPosition;
            }
        }

        public void Init(List<Information> informations)
        {
            for (var index = 0; index < _count; index++)
            {
                if (index < informations.Count)
                {
                    _panelUnits[index].Init(informations[index].LevelUnit, informations[index].Icon);
                }
                else
                {
                    _panelUnits[index].SetActive(false);
                }
            }
        }
    }
}
