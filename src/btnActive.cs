/*
 * On enable, turns the button and its image back on at full opacity.
 */
using UnityEngine;

public class btnActive : MonoBehaviour {

	void OnEnable () {
		GetComponent<UnityEngine.UI.Button>().enabled = true;
		GetComponent<CanvasGroup>().alpha = 1;
		GetComponent<UnityEngine.UI.Image>().enabled = true;
	}
	
}
