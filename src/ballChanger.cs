/*
 * Applies the chosen ball skin. setSkin loads the sprite set from Resources/balls/ball plus the
 * index, and every LateUpdate swaps the renderer's sprite for the same-named sprite from that set.
 */
using UnityEngine;
using System;

public class ballChanger : MonoBehaviour {

	public static ballChanger ball;
	public int loadedSkin;

	private Sprite[] atlas;
	private SpriteRenderer ren;

	void Awake(){
		ball = this;
		ren = GetComponent<SpriteRenderer>();
	}

	void Start () {
		loadedSkin = PlayerPrefs.GetInt("CurrentBall", 0);
		setSkin(loadedSkin);

	}

	void change(){
		string spriteName = ren.sprite.name;

		Sprite tS = Array.Find(atlas, item => item.name == spriteName);
		// When no sprite matches, the current sprite stays as it is.
		if(tS){
			ren.sprite = tS;
		}
	}

	void LateUpdate () {
		change();
	}

	public void setSkin(int ind){
		loadedSkin = ind;
		atlas = Resources.LoadAll<Sprite>("balls/ball" + loadedSkin);

		// The choice is shown and saved only when a CurrentBallPicker object exists in the scene.
		if(GameObject.Find("CurrentBallPicker")){
			GameObject.Find("CurrentBallPicker").GetComponent<UnityEngine.UI.Image>().sprite = Array.Find(atlas, item => item.name == "ball1");
			PlayerPrefs.SetInt ("CurrentBall", loadedSkin);
		}

	}
}
