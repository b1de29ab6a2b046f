/*
 * Wires the first three child Buttons, in hierarchy order, to load TestMap, BossTmpScence and
 * BossTmpScence2; with fewer than three it throws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwitchScenes : MonoBehaviour
{
	private void Start ()
	{
		var button = GetComponentsInChildren<Button> ();
		button [0].onClick.AddListener (() => SceneManager.LoadScene ("TestMap"));
		button [1].onClick.AddListener (() => SceneManager.LoadScene ("BossTmpScence"));
		button [2].onClick.AddListener (() => SceneManager.LoadScene ("BossTmpScence2"));
	}
}
