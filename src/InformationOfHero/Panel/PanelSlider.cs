/*
 * Labeled bar. The first Text child holds the title and the second the value. SetValue sets the
 * Scrollbar's size as the fill and formats the number. "F2" turns 2.5 into "2.50", and the default
 * "F0" turns 30.4 into "30".
 */
using UnityEngine;
using UnityEngine.UI;

namespace InformationOfHero.Panel
{
	public class PanelSlider : MonoBehaviour 
	{
		private Text _title;
	
		private Text _value;
	
		private Scrollbar _slider;
	
		void Awake()
		{
			var texts = GetComponentsInChildren<Text>();

			_title = texts[0];

			_value = texts[1];

            _slider = GetComponentInChildren<Scrollbar>();
        }

		public void SetTitle(string title)
		{
			_title.text = title;
		}

		public void SetValue(float progress, float value = 0, string patternPrint = "F0")
		{
			_slider.size = progress;

			_value.text = value.ToString(patternPrint);
		}
	}
}
