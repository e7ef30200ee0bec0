/*
 * Reapplies the current place skin whenever this object is enabled, so the picker image and score
 * colours are refreshed.
 */
using UnityEngine;

public class placeOpen : MonoBehaviour {

	void OnEnable () {
		if (placeChanger.place)
			placeChanger.place.setSkin(placeChanger.place.loadedSkin);
	}
}
