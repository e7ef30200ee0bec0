/*
 * Ties music volume to a UI canvas's opacity. After a 0.5 s pause it enables the audio source,
 * ramps the volume up over one second, then keeps it at 0.3 times the canvas alpha forever.
 */
using UnityEngine;
using System.Collections;

public class opacityToVolume : MonoBehaviour {

	public AudioSource audSource;
	public CanvasGroup canvasGroup;

	void Start () 
	{
		StartCoroutine(FadeVolume());
	}

	public IEnumerator FadeVolume()
	{
		// Real time is used, so the fade keeps running while Time.timeScale is 0.
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < startTime + .5f)
		{
			yield return null;
		}
		audSource.enabled = true;
		startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < startTime + 1f)
		{
			// Volume climbs linearly from 0 to 0.3 * alpha over one second. Halfway, with alpha 1,
			// it is 0.15.
			audSource.volume = canvasGroup.alpha * 0.3f * (Time.realtimeSinceStartup - startTime);
			yield return null;
		}
		while (true)
		{
			audSource.volume = canvasGroup.alpha * 0.3f;
			yield return null;
		}
	}
}
