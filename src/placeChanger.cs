/*
 * Applies the selected arena background. It loads the saved place name on Start, sets the sprite,
 * and picks a score text colour and shadow by whether the place is the default.
 */
using UnityEngine;
using UnityEngine.UI;

public class placeChanger : MonoBehaviour {
	
	public static placeChanger place;
	
	public Text[] scores;
	public Color[] colors;
	
	public string loadedSkin = "hala1";
	
	private Sprite atlas;
	private SpriteRenderer ren;
	
	void Awake () {
		place = this;
		ren = GetComponent<SpriteRenderer>();
	}
	
	void Start () {
		loadedSkin = PlayerPrefs.GetString("CurrentPlace", "hala1");
		setSkin(loadedSkin);
	}
	
	public void setSkin (string skin) {
		loadedSkin = skin;
		atlas = Resources.Load<Sprite>("places/" + loadedSkin);
		// The choice is saved to PlayerPrefs only when the picker object is present in the scene.
		if (GameObject.Find("CurrentPlacePicker")) 
		{
			GameObject.Find("CurrentPlacePicker").GetComponent<Image>().sprite = atlas;
			PlayerPrefs.SetString("CurrentPlace", loadedSkin);
		}
		ren.sprite = atlas;
	
		int id = 0;
		// The default place uses colour 0 with no shadow. Any other place uses colour 1 with a
		// shadow, so colors needs two entries.
		if (skin != "hala1")
			id = 1;
		for (int i = 0; i < scores.Length; i++)
			{
				scores[i].color = colors[id];
				if (id == 0)
					scores[i].GetComponent<Shadow>().enabled = false;
				else
					scores[i].GetComponent<Shadow>().enabled = true;
			}
		}
	}
