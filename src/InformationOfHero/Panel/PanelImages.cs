/*
 * Titled block listing units: SetTitle sets the first Text child, and SetValue hands the list to
 * the child PanelUnits, which shows as many entries as it has slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace InformationOfHero.Panel
{
    public class PanelImages : MonoBehaviour
    {
        private Text _title;

        private PanelUnits _panelUnits;

        void Awake()
        {
            _title = GetComponentInChildren<Text>();

            _panelUnits = GetComponentInChildren<PanelUnits>();
        }

        public void SetTitle(string title)
        {
            _title.text = title;
        }

        public void SetValue(List<Information> informations)
        {
            _panelUnits.Init(informations);
        }
    }
}
