/*
 * Reapplies ballChanger's loaded skin whenever this object becomes enabled.
 */
using UnityEngine;

public class ballOpen : MonoBehaviour {

	void OnEnable () {
		if(ballChanger.ball){
			ballChanger.ball.setSkin(ballChanger.ball.loadedSkin);
		}
	}
	
}
