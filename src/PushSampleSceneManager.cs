/*
 * Shows the push token from AppMetricaPush and an Exit button that quits the app, using Unity's
 * immediate-mode GUI.
 */
using UnityEngine;

public class PushSampleSceneManager : MonoBehaviour {
	void Start () {

	}

	void initGUI () {
		GUI.skin.button.fontSize = 40;
		GUI.skin.textArea.fontSize = 35;
		GUI.skin.label.normal.textColor = Color.black;
		GUI.contentColor = Color.white;
		GUI.skin.label.fontSize = 40;
	}

	void OnGUI()
	{
		// The styles are set inside OnGUI because Unity's GUI class can only be used there, and
		// they are reapplied on each call.
		initGUI();

		GUILayout.Label("Token:",new GUILayoutOption[]{GUILayout.Width(Screen.width), GUILayout.Height(50)});
		// A null token shows as empty text.
		GUILayout.TextArea(AppMetricaPush.Instance.Token ?? string.Empty, new GUILayoutOption[]{GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10)});

		if(Button("Exit"))
		{
			Application.Quit();
		}
	}

	private bool Button(string title) {
		return GUILayout.Button(title, new GUILayoutOption[]{GUILayout.Width(Screen.width),GUILayout.Height(Screen.height / 10)});
	}
}
