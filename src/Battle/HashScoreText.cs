/*
 * Pools floating damage-number objects created from prefabScoreText. Ten are made up front, and
 * ShowScoreText hands the first idle one (IsRun false) its value, position and colour. The static
 * Instance is the first component to wake; later duplicates destroy their object.
 */
using UnityEngine;

namespace Battle
{
    public class HashScoreText : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefabScoreText;

        private static HashScoreText _instance;
        public static HashScoreText Instance
        {
            get { return _instance; }
        }

        private ScoreTextScript[] scoreTextScripts;

        void Awake()
        {
            if (_instance == null)
                _instance = this;
            else if (_instance != this)
                Destroy(gameObject);
            InitStart(10);
            // PlayerPrefs.GetInt returns 0 for a missing key, so numbers show unless DAMAGE_SHOW
            // holds another value. When disabled, ShowScoreText does nothing.
            enabled = PlayerPrefs.GetInt("DAMAGE_SHOW") == 0;
        }

        private void InitStart(int countScoreText)
        {
            scoreTextScripts = new ScoreTextScript[countScoreText];
            GameObject newScoreText;
            for (int i = 0; i < scoreTextScripts.Length; i++)
            {
                newScoreText = Instantiate(prefabScoreText);
                scoreTextScripts[i] = newScoreText.GetComponent<ScoreTextScript>();
            }
        }

        public void ShowScoreText(int damage,Vector3 position,bool defaultColor = true)
        {
            if(enabled)
            GetScoreText().Run(damage, position,defaultColor);
        }

        private ScoreTextScript GetScoreText()
        {
            for (int i = 0; i < scoreTextScripts.Length; i++)
            {
                if (!scoreTextScripts[i].IsRun()) return scoreTextScripts[i];
            }
            //add
            int count = scoreTextScripts.Length;
            // When every object is busy the array grows by one and a fresh instance is added; the
            // pool never shrinks.
            System.Array.Resize(ref scoreTextScripts, count + 1);
            var newScoreText = Instantiate(prefabScoreText);
            scoreTextScripts[count] = newScoreText.GetComponent<ScoreTextScript>();
            return scoreTextScripts[count];
        }
    }
}
