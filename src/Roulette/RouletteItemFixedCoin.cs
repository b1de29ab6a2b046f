/*
 * Wheel item that awards a fixed _coin amount. Its label shows a dollar sign, and GetPrefab fills
 * the dialog body with the amount. Action adds the coins, plays a sound and broadcasts a coin
 * update.
 */
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

namespace Roulette
{
    public class RouletteItemFixedCoin : MonoBehaviour, RouletteItem
    {
        [SerializeField] private GameObject _bodyPrefab;
        [SerializeField] private int _coin;

        void Awake()

        {
            GetComponentInChildren<Text>().text = "$";
        }

        public string GetName()
        {
            return name;
        }

        public void Action()
        {
            GameSound.Instance.PlayCoin();
            GameData.Instance.playerAchievement.Coin += _coin;
            Messenger.Broadcast(Market.MoneyProduct.COIN_UPDATE);
        }

        public GameObject GetPrefab()
        {
            // Fills the body prefab with the amount and the fixed-coin label before returning it
            // to the dialog.
            _bodyPrefab.GetComponent<BodyPrize>().Init(_coin, string.Format("{0} {1}", _coin, GameLabel.Instance.Prize.prizes.fixedCoin));

            return _bodyPrefab;
        }

        public RouletteItemType GetType()
        {
            return RouletteItemType.CONST_COIN;
        }
    }
}
