using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-player rules: one point a rally, a set at setTo points, the match at firstTo sets, and
/// the touches of the team that touched last. MultiReferee applies the same rules to the
/// network ball.
/// </summary>
public class referee : MonoBehaviour {

	public static referee current;

	/// <summary>
	/// Points that win a set; finish reads setTo/5 as an index, so 5 to 25.
	/// </summary>
	public int setTo = 15;
	public int firstTo = 2;
	public int redSet;
	public int blueSet;

	public Transform redServe;
	public Transform blueServe;

	/// <summary>
	/// Red points, blue points, red sets, blue sets.
	/// </summary>
	public Text[] scores;

	private int redPoints;
	private int bluePoints;
	private int lastTeam;
	private int touches;
	private bool dressed;

	void Awake () {
		current = this;
	}

	void Start () {
		// finish paused the last match.
		Time.timeScale = 1;
		showScore();
	}

	void Update () {
		// Runs once, after every Start of the scene has loaded the saved skins.
		if (dressed)
			return;
		dressed = true;
		string[] players = { "redOne/body/Sprite", "redTwo/body/Sprite", "blueOne/body/Sprite", "blueTwo/body/Sprite" };
		for (int i = 0; i < 4; i++) {
			GameObject p = GameObject.Find(players[i]);
			if (!p)
				continue;
			if (staticGameSettings.isCup && i > 1) {
				p.GetComponent<changeTeam>().setCupSkin(staticGameSettings._this.cupTeamNames[staticGameSettings._this.cupOpponent()]);
			} else if (staticGameSettings._this.randomSkins[i]) {
				int r = Random.Range(0, staticGameSettings._this.availablePlayers.Count);
				p.GetComponent<changeTeam>().setRandSkin(staticGameSettings._this.availablePlayers[r]);
			}
		}
	}

	public void scoreTeam(bool red)
	{
		if (!ballInPlay() || redSet == firstTo || blueSet == firstTo)
			return;
		if (red)
			redPoints++;
		else
			bluePoints++;
		touches = 0;
		lastTeam = 0;
		if (redPoints == setTo || bluePoints == setTo) {
			if (red)
				redSet++;
			else
				blueSet++;
			redPoints = 0;
			bluePoints = 0;
		}
		showScore();
		if (redSet == firstTo || blueSet == firstTo)
			matchOver();
		else
			serve((red ? redServe : blueServe).position);
	}

	void showScore()
	{
		int[] shown = { redPoints, bluePoints, redSet, blueSet };
		for (int i = 0; i < scores.Length; i++)
			scores[i].text = shown[i].ToString();
	}

	/// <summary>
	/// Touches of the same team in a row; another team starts again at 1.
	/// </summary>
	protected void countTouch(int team)
	{
		touches = team == lastTeam ? touches + 1 : 1;
		lastTeam = team;
	}

	public void ballTouch(int team, playerControl pc)
	{
		countTouch(team);
		if (team == 1)
			input.current.playerTouch(pc.playerOne);
		else
			enemy.current.playerTouch(pc.playerOne);
	}

	/// <summary>
	/// The touches of the team that touched last while the ball is on its side, else 0. Team 1
	/// plays on the left.
	/// </summary>
	public int forceAttact()
	{
		// A ball waiting for its serve is the serving side's: enemy serves only when this is not 0.
		if (serveReady())
			return 1;
		return (lastTeam == 1) == ballOnLeft() ? touches : 0;
	}

	protected virtual bool serveReady() { return ball.current.serveReady; }
	protected virtual bool ballInPlay() { return ball.current.bPlay; }
	protected virtual bool ballOnLeft() { return ball.current.leftPitchSide; }
	protected virtual void serve(Vector3 pos) { ball.current.pointScored(pos); }

	protected virtual void matchOver()
	{
		if (staticGameSettings.isCup)
			staticGameSettings._this.cupResult(redSet, blueSet);
		finish.current.end();
	}
}
