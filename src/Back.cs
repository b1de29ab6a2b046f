/*
 * On Android only, a coroutine checks every frame for Escape, which is the back button there, and
 * loads build scene 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Back : MonoBehaviour
{
	private void Start ()
	{
		if (Application.platform == RuntimePlatform.Android)
			StartCoroutine (AndroidPlatformButton ());
	}

	IEnumerator AndroidPlatformButton()
	{
        	while (true)
        	{
             		if(Input.GetKeyDown(KeyCode.Escape))
             			SceneManager.LoadScene(0);
             				
             		yield return null;
        	}
    	}
}
