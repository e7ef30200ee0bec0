using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings kept across scene loads: money, random skins, the difficulty the computer reads and
/// the cup. Cup team id 0 is the player; the others index cupTeamNames.
/// </summary>
public class staticGameSettings : MonoBehaviour {

	public static staticGameSettings _this;
	public static bool isCup;
	public static float distPrediction = 5;

	public int money;

	/// <summary>
	/// Red one, red two, blue one, blue two.
	/// </summary>
	public bool[] randomSkins = new bool[4];
	public List<int> availablePlayers = new List<int>();

	// Capitals of the national teams in changeTeam.teamNames, which setCupSkin lowercases again.
	public string[] cupTeamNames = {"P1", "POL", "RUS", "ITA", "BRA", "USA", "SPA", "SER", "ARG", "CUB", "GER", "BUL",
	"FRA", "NED", "AUS", "TUN", "VEN", "CAN", "EGY", "IRA", "JAP", "MEX", "CAM", "BIA", "CZE", "COL", "CHI", "KOR",
	"CHIN", "TUR"};

	public int[] cup1Teams = new int[16];
	public int[] cup2Teams = new int[8];
	public int[] cup3Teams = new int[4];
	public int[] cup4Teams = new int[4];

	// Sets won by the team at the same index; 0 and 0 at [0] and [1] mean the round is not played.
	public int[] game1Result = new int[16];
	public int[] game2Result = new int[8];
	public int[] game3Result = new int[4];
	public int[] game4Result = new int[4];
	public bool cupPrizePaid;

	void Awake () {
		if (_this) {
			Destroy(gameObject);
			return;
		}
		_this = this;
		DontDestroyOnLoad(gameObject);
		money = PlayerPrefs.GetInt("money", 0);
		for (int i = 0; i < changeTeam.teamNames.Length; i++)
			availablePlayers.Add(i);
	}

	public void changeMoney(int amount)
	{
		money += amount;
		PlayerPrefs.SetInt("money", money);
	}

	/// <summary>
	/// The player and 15 different teams in random order.
	/// </summary>
	public void startCup()
	{
		isCup = true;
		List<int> teams = new List<int>();
		for (int i = 1; i < cupTeamNames.Length; i++)
			teams.Add(i);
		List<int> drawn = new List<int> {0};
		while (drawn.Count < 16) {
			int r = Random.Range(0, teams.Count);
			drawn.Add(teams[r]);
			teams.RemoveAt(r);
		}
		for (int i = 0; i < 16; i++) {
			int r = Random.Range(0, drawn.Count);
			cup1Teams[i] = drawn[r];
			drawn.RemoveAt(r);
		}
		foreach (int[] a in new int[][] {cup2Teams, cup3Teams, cup4Teams, game1Result, game2Result, game3Result, game4Result})
			System.Array.Clear(a, 0, a.Length);
		cupPrizePaid = false;
	}

	int currentRound(int[][] results)
	{
		int r = 0;
		while (r < 3 && (results[r][0] != 0 || results[r][1] != 0))
			r++;
		return r;
	}

	/// <summary>
	/// The team the player meets in the first round not played; entries 2k and 2k+1 meet.
	/// </summary>
	public int cupOpponent()
	{
		int[][] teams = {cup1Teams, cup2Teams, cup3Teams, cup4Teams};
		int[] round = teams[currentRound(new int[][] {game1Result, game2Result, game3Result, game4Result})];
		return round[System.Array.IndexOf(round, 0) ^ 1];
	}

	/// <summary>
	/// Writes the player's match, plays the round's other matches and fills the next round.
	/// </summary>
	public void cupResult(int playerSets, int opponentSets)
	{
		int[][] teams = {cup1Teams, cup2Teams, cup3Teams, cup4Teams};
		int[][] results = {game1Result, game2Result, game3Result, game4Result};
		int r = currentRound(results);
		int pos = System.Array.IndexOf(teams[r], 0);
		for (int i = 0; i < teams[r].Length; i += 2) {
			if (i == pos - pos % 2) {
				results[r][pos] = playerSets;
				results[r][pos ^ 1] = opponentSets;
			} else {
				int w = Random.Range(0, 2);
				results[r][i + w] = 2;
				results[r][i + 1 - w] = Random.Range(0, 2);
			}
			int winner = results[r][i] > results[r][i + 1] ? i : i + 1;
			if (r < 2) {
				teams[r + 1][i / 2] = teams[r][winner];
			} else if (r == 2) {
				// Semi-final winners play the final in slots 0 and 1, the losers for third place.
				cup4Teams[i / 2] = teams[r][winner];
				cup4Teams[i / 2 + 2] = teams[r][winner ^ 1];
			}
		}
		if (r == 3 || (r < 2 && playerSets < opponentSets))
			isCup = false;
	}
}
