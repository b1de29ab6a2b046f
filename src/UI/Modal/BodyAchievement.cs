/*
 * Fills an achievement body: the first Text child gets the title, the second gets the description,
 * and the first Image gets the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Modal
{
    public class BodyAchievement : MonoBehaviour
    {
        public void SetProperty(string title, string description, Sprite sprite)
        {
            Text[] texts = GetComponentsInChildren<Text>();
            texts[0].text = title;
            texts[1].text = description;

            GetComponentInChildren<Image>().sprite = sprite;
        }
    }
}
