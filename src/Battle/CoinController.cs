/*
 * Holds the battle's coin total and mirrors it in the first child Text with thousands separators
 * ("N0"); AddCoin plays the coin sound before adding.
 */
using Battle.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class CoinController : MonoBehaviour
    {
        private Text _coinText;
        private int _coinValue;

        private void Awake()
        {
            _coinText = GetComponentInChildren<Text>();
            _coinText.text = _coinValue.ToString("N0");
        }

        public void AddCoin(int coin)
        {
            GameSound.Instance.PlayCoin();
            _coinValue += coin;
            _coinText.text = _coinValue.ToString("N0");
        }

        public int GetValue()
        {
            return _coinValue;
        }
    }
}
