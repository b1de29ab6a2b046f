/*
 * Wheel item that awards a percentage of the player's current coins. The amount shown and the
 * amount awarded are each computed by CalculateYourWinnings at the moment of the call.
 */
using System;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

namespace Roulette
{
    public class RouletteItemPercentCoin : MonoBehaviour, RouletteItem
    {
        [SerializeField] private GameObject _bodyPrefab;
        [SerializeField] private int _percent;

        void Awake()
        {
            GetComponentInChildren<Text>().text = _percent + "%";
        }

        public string GetName()
        {
            return name;
        }

        public void Action()
        {
            GameSound.Instance.PlayCoin();
            GameData.Instance.playerAchievement.Coin += CalculateYourWinnings();
            Messenger.Broadcast(Market.MoneyProduct.COIN_UPDATE);
        }

        private int CalculateYourWinnings()
        {
            // Rounds halves to the nearest even number: 150 coins at 5% gives 7.5, rounded to 8,
            // while 250 at 5% gives 12.5, rounded to 12.
            return (int)Math.Round(GameData.Instance.playerAchievement.Coin * _percent / 100f);
        }

        public GameObject GetPrefab()
        {
            // Computed when the dialog opens, and Action computes it again, so coins that change
            // in between change the award.
            _bodyPrefab.GetComponent<BodyPrize>().Init(CalculateYourWinnings(), string.Format("{0} {1}", _percent, GameLabel.Instance.Prize.prizes.percentCoin));

            return _bodyPrefab;
        }

        public RouletteItemType GetType()
        {
            return RouletteItemType.PERCENT_COIN;
        }
    }
}
