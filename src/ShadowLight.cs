/*
 * Reads SHADOWS once at start: unset or zero gives hard shadows, otherwise none.
 */
using UnityEngine;

public class ShadowLight : MonoBehaviour {
	void Start () {
		GetComponent<Light>().shadows = PlayerPrefs.GetInt("SHADOWS") == 0 ? LightShadows.Hard : LightShadows.None;
	}
	
}
