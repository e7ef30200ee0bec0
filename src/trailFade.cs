using UnityEngine;
using System.Collections;

/// <summary>
/// One pooled piece of a dash trail: it fades out, then goes back to the pool by deactivating.
/// </summary>
public class trailFade : MonoBehaviour {

	private SpriteRenderer ren;

	void Awake () {
		ren = GetComponent<SpriteRenderer>();
	}

	public void startFade(float time, bool mirror)
	{
		// Team 2 strikes the other way.
		transform.localScale = new Vector3(mirror ? -1 : 1, 1, 1);
		StartCoroutine(fade(time));
	}

	IEnumerator fade(float time)
	{
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			ren.color = new Color(1, 1, 1, 1 - t / time);
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
