/*
 * Title and value pair: the first Text child in hierarchy order takes SetTitle, the second takes
 * SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InformationOfHero.Panel
{
	public class PanelText : MonoBehaviour 
	{
		private Text _title;
	
		private Text _value;

		void Awake()
		{
			var texts = GetComponentsInChildren<Text>();

			_title = texts[0];

			_value = texts[1];
		}

		public void SetTitle(string title)
		{
			_title.text = title;
		}

		public void SetValue(string value)
		{
			_value.text = value;
		}
	}
}
