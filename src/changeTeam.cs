/*
 * Gives a player sprite its skin. An index into teamNames selects a sprite set under
 * Resources/teams and a matching trail on the root's objectPoolScript, and LateUpdate swaps the
 * renderer's sprite for the same-named one from that set. Start reads this slot's saved index from
 * PlayerPrefs, where -1 marks a random skin. setSkin and setRandom act on the slot in the static
 * changingPlayerInd, not on thisInd, and they update that slot's preview image and saved choice
 * when that UI is present.
 */
using UnityEngine;
using System;

public class changeTeam : MonoBehaviour {

	/// <summary>
	/// The picker slot being edited, shared by all instances; slot 1 maps to randomSkins[0].
	/// </summary>
	public static int changingPlayerInd = 1;
	string activeSkin;
	public int loadedSkin;

	/// <summary>
	/// 1-based slot of this player; slots 1 and 2 default to skin 0 and the others to skin 1.
	/// </summary>
	public int thisInd = 1;

	public Sprite[] atlas;

	private SpriteRenderer ren;


	public static string[] teamNames = {"pol", "rus", "ita", "bra", "usa", "spa", "ser", "arg", "cub", "ger", "bul", 
	"fra", "ned", "aus", "usd", "tun", "usc", "ven", "can", "egy", "ira", "usb", "jap", "mex", "cam", "bia", "cze", 
	"usf", "col", "chi", "use", "kor", "chin", "tur", "tur2", "tur3", 
	"tur4", "wArg", "wAus", "wBia", "wBra", "wBul", "wCam", "wCan", "wChile", "wChina", "wCol", "wCub", "wCze", "wEgy", 
	"wFra", "wGer", "wVen", "wIran", "wIta", "wJap", "wKor", "wMex", "wNed", "wPol", "wRus", "wSer", "wSpa", "wTun", "wUsa", 
	"wUsb", "wUsc", "wUsd", "wUse", "wBeachHero", "wCat", "wFit", "wLisa", "wMist", "wPirate", "wTur", "wTur2", "wTur3", "wTur4", 
	"wHulk", "america", "bart", "bat", "beachHero", "burglar", "cyclops", "efreet", "fairy", "fairy2", "fire", "flame", 
	"genie", "gohan", "gohan_ssj", "gohan_ssj2", "goku", "green", "homer", "hulk", "iron", "knight", "knightDark", "knightGold", 
	"kuririn", "mage", "mage2", "manhattan", "piccolo", "pirate", "pirate2", "prisoner", "robin", "robinhood", "robocop", "spawn", 
	"spider", "ssj", "suit", "sup", "test", "tick", "vegeta", "vegeta_ssj"};

	void Start () {
		ren = GetComponent<SpriteRenderer>();
		loadedSkin = PlayerPrefs.GetInt("CurrentPlayer" + thisInd, thisInd < 3 ? 0 : 1);
		// A saved -1 from setRandom lands here, so no set is loaded in Start and the skin must
		// come from a later set call.
		if(loadedSkin < 0){
			//default setup for random skins
			staticGameSettings._this.randomSkins[thisInd - 1] = true;
			loadedSkin = thisInd < 3 ? 0 : 1;
		}else{
			//on load
			setOnLoadSkin(loadedSkin);
		}
	}

	void change(){
		string spriteName = ren.sprite.name;

		Sprite tS = Array.Find(atlas, item => item.name == spriteName);
		if(tS){
			ren.sprite = tS;
		}
	}

	void LateUpdate () {
		change();
	}

	public void setSkin(int ind){
		loadedSkin = ind;
		// The index must lie inside teamNames.
		activeSkin = teamNames[loadedSkin];
		atlas = Resources.LoadAll<Sprite>("teams/" + activeSkin);
		transform.root.GetComponent<objectPoolScript>().changeTrail(activeSkin);

		if(GameObject.Find("CurrentPlayer" + changingPlayerInd)){
			GameObject.Find("CurrentPlayer" + changingPlayerInd).GetComponent<UnityEngine.UI.Image>().sprite = Array.Find(atlas, item => item.name == "idle1");
			PlayerPrefs.SetInt ("CurrentPlayer" + changingPlayerInd, loadedSkin);
			// Choosing a fixed skin clears the random flag for the edited slot.
			staticGameSettings._this.randomSkins[changingPlayerInd - 1] = false;
		}

	}

	public void setOnLoadSkin(int ind){
		loadedSkin = ind;
		activeSkin = teamNames[loadedSkin];
		atlas = Resources.LoadAll<Sprite>("teams/" + activeSkin);
		transform.root.GetComponent<objectPoolScript>().changeTrail(activeSkin);
	}

	public void setCupSkin(string skin){
		skin = skin.ToLower();
		// loadedSkin becomes -1 when the lowercased name is not an entry of teamNames, but
		// activeSkin still builds the path.
		loadedSkin = Array.IndexOf(teamNames, skin);
		activeSkin = skin;
		atlas = Resources.LoadAll<Sprite>("teams/" + activeSkin);
		transform.root.GetComponent<objectPoolScript>().changeTrail(activeSkin);
	}

	public void setRandSkin(int ind){
		loadedSkin = ind;
		activeSkin = teamNames[loadedSkin];
		atlas = Resources.LoadAll<Sprite>("teams/" + activeSkin);
		transform.root.GetComponent<objectPoolScript>().changeTrail(activeSkin);
	}

	/// <summary>
	/// Marks the edited slot random, shows idle1 from teams/empty, and saves -1, which Start later
	/// reads.
	/// </summary>
	public void setRandom(){
		staticGameSettings._this.randomSkins[changingPlayerInd - 1] = true;
		Sprite[] rAtlas = Resources.LoadAll<Sprite>("teams/empty");

		if(GameObject.Find("CurrentPlayer" + changingPlayerInd)){
			GameObject.Find("CurrentPlayer" + changingPlayerInd).GetComponent<UnityEngine.UI.Image>().sprite = Array.Find(rAtlas, item => item.name == "idle1");
			PlayerPrefs.SetInt ("CurrentPlayer" + changingPlayerInd, -1);
		}
	}
}
