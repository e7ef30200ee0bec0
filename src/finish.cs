/*
 * Settles the match when end is called. It looks up a base money reward from the referee's set
 * target and scales it by the match format and the set difference. Then it credits the money,
 * shows the pause menu with a loading mask, and freezes time.
 */
using UnityEngine;

public class finish : MonoBehaviour {

	public static finish current;

	public Menu pauseMenu;
	public MenuManager MenuController;
	public Menu loadingMask;

	public int moneyWon;

	private int[] moneyPerGame = {2, 4, 6, 8, 10};

	void Start () {
		current = this;
	}

	public void end()
	{
		int setDif = referee.current.redSet - referee.current.blueSet;

		// Base reward by setTo / 5 - 1, so a setTo of 15 picks index 2, which is 6. Values outside
		// the five entries fall outside the array.
		moneyWon = moneyPerGame[Mathf.RoundToInt(referee.current.setTo/5)-1];

		float multi = 1;

		if (referee.current.firstTo == 3)
			multi *= 1.5f;
		// Example: winning 3 sets to 1 with firstTo 3 gives 1.5 * 1.5 = 2.25, and a base of 6
		// becomes ceil(13.5) = 14.
		switch (setDif)
		{
		case 3:
			multi *= 2;
			break;
		case 2:
			multi *= 1.5f;
			break;
		case 1:
			multi *= 1.2f;
			break;
		case -3:
			multi /= 2;
			break;
		case -2:
			multi /= 1.5f;
			break;
		case -1:
			multi /= 1.2f;
			break;
		}
		moneyWon = Mathf.CeilToInt(multi * moneyWon);

		staticGameSettings._this.changeMoney(moneyWon);
		
		MenuController.ShowMenu(pauseMenu);
		MenuController.ShowMask(loadingMask);
		// Time.timeScale = 0 pauses physics and scaled time until another script restores it.
		Time.timeScale = 0;
	}
	
}
