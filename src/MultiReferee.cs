using UnityEngine;

/// <summary>
/// The referee's rules for MultiBall and MultiInput. A finished match pauses the game and pays no
/// coins.
/// </summary>
public class MultiReferee : referee {

	public static new MultiReferee current;

	void Awake () {
		current = this;
	}

	public void MultiBallTouch(int team, MultiPlayerControl pc)
	{
		countTouch(team);
		if (pc == MultiInput.current.playerOne || pc == MultiInput.current.playerTwo)
			MultiInput.current.playerTouch(pc.playerOne);
	}

	protected override bool serveReady() { return MultiBall.current.serveReady; }
	protected override bool ballInPlay() { return MultiBall.current.bPlay; }
	protected override bool ballOnLeft() { return MultiBall.current.leftPitchSide; }
	protected override void serve(Vector3 pos) { MultiBall.current.pointScored(pos); }

	protected override void matchOver()
	{
		Time.timeScale = 0;
	}
}
