/*
 * Fills the cup bracket screen from staticGameSettings: four rounds of 16, 8, 4 and 4 name and
 * score slots. Team id 0 is shown as P1 in colors[0], and other ids use cupTeamNames in colors[1].
 * A round counts as unplayed when its first two results are both 0; otherwise its scores are
 * drawn, and a score equal to setTo marks a win and writes the advancing name into the next round.
 * Each branch sets all four buttons, so exactly one ends up active.
 */
using UnityEngine;

public class cupResults : MonoBehaviour {

	/// <summary>
	/// Score that wins a match; a lower result counts as a loss.
	/// </summary>
	int setTo = 2;

	public UnityEngine.UI.Text[] game1Name;
	public UnityEngine.UI.Text[] game2Name;
	public UnityEngine.UI.Text[] game3Name;
	public UnityEngine.UI.Text[] game4Name;

	public UnityEngine.UI.Text[] game1Score;
	public UnityEngine.UI.Text[] game2Score;
	public UnityEngine.UI.Text[] game3Score;
	public UnityEngine.UI.Text[] game4Score;

	public GameObject[] btn;

	public Color[] colors;

	public UnityEngine.UI.Text header;
	public UnityEngine.UI.Text coins;

	void OnEnable () {
		if(staticGameSettings._this){
			showResults();
		}
	}
		

	public void showResults () {
		// The header and coin display stay hidden unless the final round fills them.
		header.gameObject.SetActive(false);
		coins.transform.parent.gameObject.SetActive(false);
		for (int i = 0; i < 16; i++) {
			game1Name[i].text = staticGameSettings._this.cup1Teams[i] == 0 ? "P1" : staticGameSettings._this.cupTeamNames[staticGameSettings._this.cup1Teams[i]];
			game1Name[i].color = staticGameSettings._this.cup1Teams[i] == 0 ? colors[0] : colors[1];
		}
		// Before any first-round result, only btn[0] is shown.
		if (staticGameSettings._this.game1Result[0] == 0 && staticGameSettings._this.game1Result[1] == 0) {
			for (int i = 0; i < 16; i++) {
				game1Score[i].text = string.Empty;
				// (int)(i/2f) pairs slots: 0 and 1 give 0, 14 and 15 give 7, so each match feeds
				// one next-round slot.
				game2Name[(int)(i/2f)].text = string.Empty;
			}
			btn[0].SetActive(true);
			btn[1].SetActive(false);
			btn[2].SetActive(false);
			btn[3].SetActive(false);
		} else {
			for (int i = 0; i < 16; i++) {
				game1Score[i].text = staticGameSettings._this.game1Result[i].ToString();
				game1Score[i].color = staticGameSettings._this.game1Result[i] == setTo ? colors[2] : colors[3];
				// Example: slots 4 and 5 are one match, so if game1Result[5] is 2, game2Name[2]
				// shows cup2Teams[2].
				if (staticGameSettings._this.game1Result[i] == setTo) {
					game2Name[(int)(i/2f)].text = staticGameSettings._this.cup2Teams[(int)(i/2f)] == 0 ? "P1" : staticGameSettings._this.cupTeamNames[staticGameSettings._this.cup2Teams[(int)(i/2f)]];
					game2Name[(int)(i/2f)].color = staticGameSettings._this.cup2Teams[(int)(i/2f)] == 0 ? colors[0] : colors[1];
				}
			}
			// btn[1] shows while team 0 is among the next round's teams (pos >= 0); btn[2] shows
			// once it is out.
			int pos = System.Array.IndexOf(staticGameSettings._this.cup2Teams, 0);
			if (pos < 0) {
				btn[0].SetActive(false);
				btn[1].SetActive(false);
				btn[2].SetActive(true);
				btn[3].SetActive(false);
			} else {
				btn[0].SetActive(false);
				btn[1].SetActive(true);
				btn[2].SetActive(false);
				btn[3].SetActive(false);
			}
		}
		// The same pattern follows for the second round, with 8 results feeding 4 semifinal slots.
		if (staticGameSettings._this.game2Result[0] == 0 && staticGameSettings._this.game2Result[1] == 0) {
			for (int i = 0; i < 8; i++) {
				game2Score[i].text = string.Empty;
				game3Name[(int)(i/2f)].text = string.Empty;
			}
		} else {
			for (int i = 0; i < 8; i++) {
				game2Score[i].text = staticGameSettings._this.game2Result[i].ToString();
				game2Score[i].color = staticGameSettings._this.game2Result[i] == setTo ? colors[2] : colors[3];
				if (staticGameSettings._this.game2Result[i] == setTo) {
					game3Name[(int)(i/2f)].text = staticGameSettings._this.cup3Teams[(int)(i/2f)] == 0 ? "P1" : staticGameSettings._this.cupTeamNames[staticGameSettings._this.cup3Teams[(int)(i/2f)]];
					game3Name[(int)(i/2f)].color = staticGameSettings._this.cup3Teams[(int)(i/2f)] == 0 ? colors[0] : colors[1];
				}
			}
			int pos = System.Array.IndexOf(staticGameSettings._this.cup3Teams, 0);
			if (pos < 0) {
				btn[0].SetActive(false);
				btn[1].SetActive(false);
				btn[2].SetActive(true);
				btn[3].SetActive(false);
			} else {
				btn[0].SetActive(false);
				btn[1].SetActive(true);
				btn[2].SetActive(false);
				btn[3].SetActive(false);
			}
		}
		if (staticGameSettings._this.game3Result[0] == 0 && staticGameSettings._this.game3Result[1] == 0) {
			for (int i = 0; i < 4; i++) {
				game3Score[i].text = string.Empty;
				game4Name[i].text = string.Empty;
			}
		} else {
			for (int i = 0; i < 4; i++) {
				game3Score[i].text = staticGameSettings._this.game3Result[i].ToString();
				game3Score[i].color = staticGameSettings._this.game3Result[i] == setTo ? colors[2] : colors[3];
				// Slots 0 and 1 are the first semifinal and slots 2 and 3 the second; winners go
				// to final slots 0 and 1, losers to slots 2 and 3. Example: results {2, 1} put
				// cup4Teams[0] in game4Name[0] and cup4Teams[2] in game4Name[2].
				if(staticGameSettings._this.game3Result[i] == setTo && i < 2){
					game4Name[0].text = staticGameSettings._this.cup4Teams[0] == 0 ? "P1" : staticGameSettings._this.cupTeamNames[staticGameSettings._this.cup4Teams[0]];
					game4Name[0].color = staticGameSettings._this.cup4Teams[0] == 0 ? colors[0] : colors[1];
				}else if(staticGameSettings._this.game3Result[i] < setTo && i < 2){
					game4Name[2].text = staticGameSettings._this.cup4Teams[2] == 0 ? "P1" : staticGameSettings._this.cupTeamNames[staticGameSettings._this.cup4Teams[2]];
					game4Name[2].color = staticGameSettings._this.cup4Teams[2] == 0 ? colors[0] : colors[1];
				}else if(staticGameSettings._this.game3Result[i] == setTo && i > 1){
					game4Name[1].text = staticGameSettings._this.cup4Teams[1] == 0 ? "P1" : staticGameSettings._this.cupTeamNames[staticGameSettings._this.cup4Teams[1]];
					game4Name[1].color = staticGameSettings._this.cup4Teams[1] == 0 ? colors[0] : colors[1];
				}else if(staticGameSettings._this.game3Result[i] < setTo && i > 1){
					game4Name[3].text = staticGameSettings._this.cup4Teams[3] == 0 ? "P1" : staticGameSettings._this.cupTeamNames[staticGameSettings._this.cup4Teams[3]];
					game4Name[3].color = staticGameSettings._this.cup4Teams[3] == 0 ? colors[0] : colors[1];
				}
			}
			int pos = System.Array.IndexOf(staticGameSettings._this.cup4Teams, 0);
			if (pos < 0) {
				btn[0].SetActive(false);
				btn[1].SetActive(false);
				btn[2].SetActive(true);
				btn[3].SetActive(false);
			} else {
				btn[0].SetActive(false);
				btn[1].SetActive(true);
				btn[2].SetActive(false);
				btn[3].SetActive(false);
			}
		}
		if (staticGameSettings._this.game4Result[0] == 0 && staticGameSettings._this.game4Result[1] == 0) {
			for (int i = 0; i < 4; i++) {
				game4Score[i].text = string.Empty;
			}
		} else {
			for (int i = 0; i < 4; i++) {
				game4Score[i].text = staticGameSettings._this.game4Result[i].ToString();
				game4Score[i].color = staticGameSettings._this.game4Result[i] == setTo ? colors[2] : colors[3];
			}
			// Slots 0–1 are the final and 2–3 the third-place match. A win pays 30 or 10, a loss
			// 20 or 5, on the first showing of this cup's results only.
			bool pay = !staticGameSettings._this.cupPrizePaid;
			// The flag is set before the placing is known, so later showings repeat the same
			// header and coin text but pass 0 to changeMoney.
			staticGameSettings._this.cupPrizePaid = true;
			int pos = System.Array.IndexOf(staticGameSettings._this.cup4Teams, 0);
			// pos 0 or 1 means team 0 played the final, pos 2 or 3 the third-place match, and -1
			// neither, which pays nothing.
			if(pos >= 0 && pos < 2){
				if(staticGameSettings._this.game4Result[pos] == setTo){
					header.text = "You won the CUP!";
					header.gameObject.SetActive(true);
					coins.text = "30!";
					coins.transform.parent.gameObject.SetActive(true);
					staticGameSettings._this.changeMoney(pay ? 30 : 0);
				}else{
					header.text = "You finished 2nd!";
					header.gameObject.SetActive(true);
					coins.text = "20!";
					coins.transform.parent.gameObject.SetActive(true);
					staticGameSettings._this.changeMoney(pay ? 20 : 0);
				}
			}else if(pos > 1){
				if(staticGameSettings._this.game4Result[pos] == setTo){
					header.text = "You finished 3rd!";
					header.gameObject.SetActive(true);
					coins.text = "10!";
					coins.transform.parent.gameObject.SetActive(true);
					staticGameSettings._this.changeMoney(pay ? 10 : 0);
				}else{
					header.text = "You finished 4th!";
					header.gameObject.SetActive(true);
					coins.text = "5!";
					coins.transform.parent.gameObject.SetActive(true);
					staticGameSettings._this.changeMoney(pay ? 5 : 0);
				}
			}else{
				header.text = "Better luck next time!";
				header.gameObject.SetActive(true);
			}
			// Once final results exist, only btn[3] is shown.
			btn[0].SetActive(false);
			btn[1].SetActive(false);
			btn[2].SetActive(false);
			btn[3].SetActive(true);
		}
	}
}
