/*
 * Mirrors a sprite for the length of one animation. flip only acts while mirror is set: it rotates
 * 180° about y, clears the flag, and after the current animator state's length rotates back.
 */
using UnityEngine;
using System.Collections;

public class flipSprite : MonoBehaviour {

	public bool mirror = false;

	private Vector3 rev = new Vector3(0, 180, 0);

	public void flip()
	{
		if (mirror)
		{
			transform.Rotate(rev);
			mirror = false;
			// The delay is read from layer 0's current state at the moment of the flip, so the
			// rotation back lines up with that clip's end.
			StartCoroutine(revDelay(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length));
					
		}
	}

	private IEnumerator revDelay(float ti)
	{
		yield return new WaitForSeconds(ti);
		transform.Rotate(rev);
	}

}
