/*
 * Fills two text columns with battle statistics. The left column gets the localized labels for
 * dead enemies, dead player units and battle time, one per line. The right column gets the
 * matching values in the same order.
 */
using System.Text;
using Battle;
using UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace UI.FinalPanel
{
    public class StatisticPanel : MonoBehaviour
    {
        public void ShowStatistic(StatisticBattle statisticBattle)
        {
            var texts = GetComponentsInChildren<Text>();
            var labels = GameLabel.Instance.ModalPanelsLabel;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(labels.labelDeadEnemy)
                .Append("\n")
                .Append(labels.labelDeadPlayer)
                .Append("\n")
                .Append(labels.labelTimeBattle);

            // texts[0] and texts[1] are the first two Text children in hierarchy order: the left
            // column, then the right.
            texts[0].text = stringBuilder.ToString();

            // TimeSpan "g" format, e.g. 75.5 s gives "0:01:15.5"; cut to 7 characters, "0:01:15".
            string timeBattle = $"{System.TimeSpan.FromSeconds(statisticBattle.TimeBattle):g}";
            StringBuilder stringBuilderRight = new StringBuilder();
            // These lines must stay in the same order as the labels so each value sits beside its
            // caption.
            stringBuilderRight
                .Append($"{statisticBattle.DeadUnitsEnemy()}\n")
                .Append($"{statisticBattle.DeadUnitsPlayer()}\n")
                .Append(timeBattle.Length > 7 ? timeBattle.Substring(0, 7) : timeBattle);
            texts[1].text = stringBuilderRight.ToString();
        }
    }
}
