/*
 * Fills a prize body: the first Text child gets the count and the second gets the description.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Modal
{
    public class BodyPrize : MonoBehaviour
    {
        public void Init(int count, string description)
        {
            Text[] texts = GetComponentsInChildren<Text>();
            texts[0].text = count.ToString();
            texts[1].text = description;
        }
    }
}
