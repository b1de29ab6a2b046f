/*
 * Serializable label texts for the prize dialog. The roulette items format their amounts with the
 * strings in Items.
 */
using System;
using UnityEngine;

namespace Roulette
{
    [Serializable]
    public class Prize
    {
        [Serializable]
        public class Items
        {
            public string percentCoin;
            public string fixedCoin;
            public string countSpeedX2;
        }

        public string title;
        public string waitTimeScale;
        public string timeLeft;
        public string description;
        public Items prizes;

    }
}
