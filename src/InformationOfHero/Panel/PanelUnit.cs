/*
 * Clickable unit icon. Init stores a LevelUnit and sprite and shows the object. A click plays the
 * button sound and broadcasts PANEL_UNIT_CLICK with the stored LevelUnit, and
 * InformationController answers by showing that unit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InformationOfHero.Panel
{
    public class PanelUnit : MonoBehaviour
    {
        public const string PANEL_UNIT_CLICK = "PANEL_UNIT_CLICK";

        private Image _icon;

        public LevelUnit LevelUnit  { get; private set; }
        
        void Awake()
        {
            _icon = GetComponent<Image>();

            GetComponent<Button>().onClick.AddListener(Click);
        }

        private void Click()
        {
            GameSound.Instance.PlayButton();

            Messenger<LevelUnit>.Broadcast(PANEL_UNIT_CLICK, LevelUnit);
        }

        public void Init(LevelUnit levelUnit, Sprite icon)
        {
            LevelUnit = levelUnit;

            _icon.sprite = icon;

            // Reactivates a slot that PanelUnits may have hidden on an earlier call.
            SetActive(true);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
