/*
 * Shows the player's coin string in the first child Text, filling it in Start and again on each
 * COIN_UPDATE broadcast until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Texts
{
    public class TextCoin : MonoBehaviour
    {
        private Text _coin;

        void Awake()
        {
            _coin = GetComponentInChildren<Text>();
            Messenger.AddListener(Market.MoneyProduct.COIN_UPDATE, ShowCoin);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener(Market.MoneyProduct.COIN_UPDATE, ShowCoin);
        }

        void Start()
        {
            ShowCoin();
        }

        public void ShowCoin()
        {
            _coin.text = GameData.Instance.playerAchievement.GetCoinStr();
        }
    }
}
