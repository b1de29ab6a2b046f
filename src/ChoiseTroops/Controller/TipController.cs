using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace ChoiseTroops.Controller
{
    /// <summary>
    /// Контроллер подсказок сцены выбора юнит
    /// </summary>
    public class TipController : MonoBehaviour
    {
        private Text _tipText;
        private void Awake()
        {
            _tipText = GetComponentInChildren<Text>();
            GetComponentInChildren<Button>().onClick.AddListener(() => {
                GameSound.Instance.PlayButton();
                AppMetricaSend();
                NextTip();
            });
        }
        void Start()
        {
            NextTip();
        }
        /// <summary>
        /// Обновить тект подсказки
        /// </summary>
        private void NextTip()
        {
            // The integer Random.Range excludes its upper bound, so the index is 0..Length-1.
            // Tips needs at least one entry.
            _tipText.text = GameLabel.Instance.Tips[Random.Range(0, GameLabel.Instance.Tips.Length)];
        }
        private void AppMetricaSend()
        {
            var nameEvent = "RefreshTip";
            var jsonParameters = new Dictionary<string, object>();
            // Each tip refresh is reported together with the player's open level group.
            jsonParameters.Add("OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel());
            AppMetricaProxy.ReportEvent(nameEvent, jsonParameters);
        }
    }
}
