/*
 * Calls the referee, finish and cup code directly through their fields and methods on freshly
 * loaded scenes, then checks scores, time scale, coins and brackets after each step. Every test
 * begins with Load, which resets the shared engine first.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the game rests on: the referee's, finish's coins and the cup's progression.</summary>
public class RuleTests
{
	/// <summary>
	/// Joins the score labels in the referee's order, which the tests read as red points, blue
	/// points, red sets, blue sets.
	/// </summary>
	static string Score()
	{
		return string.Join(" ", referee.current.scores.Select(t => t.text));
	}

	[Fact]
	public void Referee_counts_one_point_a_rally_sets_and_the_match()
	{
		Load("match");
		Run(1);
		Point(false);
		// A second scoreTeam with no new strike does not count, so blue keeps one point.
		referee.current.scoreTeam(false);
		Assert.Equal("0 1 0 0", Score());
		// After the pause the ball waits at blue's serve spot, because blue won the last rally.
		Run(130);
		Assert.Equal(referee.current.blueServe.position, ball.current.transform.position);

		for (int i = 0; i < 5; i++)
			Point(true);
		// Five red points take the set from 0-1, and both point counts go back to zero.
		Assert.Equal("0 0 1 0", Score());
		Assert.Equal(1f, Time.timeScale);
		for (int i = 0; i < 5; i++)
			Point(true);
		Assert.Equal("0 0 2 0", Score());
		// The second red set ends the match, so time stops and the end menu appears.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("EndMenu"));
		int money = staticGameSettings._this.money;
		// A point after the end changes neither the score nor the coins.
		Point(true);
		Assert.Equal("0 0 2 0", Score());
		Assert.Equal(money, staticGameSettings._this.money);
	}

	[Fact]
	public void Referee_counts_touches_and_hands_control_on()
	{
		Load("match");
		Run(1);
		Assert.Equal(1, referee.current.forceAttact());
		ball.current.serveReady = false;
		playerControl redOne = Find("redOne").GetComponent<playerControl>();
		ball.current.leftPitchSide = true;
		// Two touches by the same red player on the left side raise the count to two and move the
		// arrow to his teammate.
		referee.current.ballTouch(1, redOne);
		referee.current.ballTouch(1, redOne);
		Assert.Equal(2, referee.current.forceAttact());
		Assert.False(Find("redOne/arrow").GetComponent<SpriteRenderer>().enabled);
		Assert.True(Find("redTwo/arrow").GetComponent<SpriteRenderer>().enabled);

		// A blue touch resets the count to zero, and setting leftPitchSide to false alone makes it
		// one again.
		referee.current.ballTouch(2, Find("blueOne").GetComponent<playerControl>());
		Assert.Equal(0, referee.current.forceAttact());
		ball.current.leftPitchSide = false;
		Assert.Equal(1, referee.current.forceAttact());
	}

	[Fact]
	public void MultiReferee_pauses_a_finished_match_without_coins()
	{
		Load("multi");
		Run(1);
		Do("join");
		for (int i = 0; i < 10; i++)
		{
			MultiBall.current.serveReady = true;
			MultiBall.current.MakeStrike(Vector2.zero, 0, 1);
			MultiReferee.current.scoreTeam(false);
		}
		// Ten blue rallies give blue both sets.
		Assert.Equal("0 0 0 2", string.Join(" ", MultiReferee.current.scores.Select(t => t.text)));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0, staticGameSettings._this.money);
	}

	[Fact]
	public void Finish_pays_by_set_length_match_length_and_set_difference()
	{
		Load("match");
		Run(1);
		referee.current.setTo = 15;
		referee.current.firstTo = 3;
		referee.current.redSet = 3;
		finish.current.end();
		Assert.Equal(18, finish.current.moneyWon);
		referee.current.firstTo = 2;
		referee.current.redSet = 0;
		referee.current.blueSet = 1;
		finish.current.end();
		Assert.Equal(5, finish.current.moneyWon);
		// The second payout of 5 is added to the first of 18, giving 23.
		Assert.Equal(23, staticGameSettings._this.money);
	}

	[Fact]
	public void Cup_fills_each_round_with_the_winners_of_its_pairs()
	{
		Load("menu");
		staticGameSettings cup = staticGameSettings._this;
		cup.startCup();
		Assert.Equal(16, cup.cup1Teams.Distinct().Count());
		// Team 0 is the team whose path the test follows, and it plays the other half of its pair,
		// so pos 6 plays 7.
		int pos = System.Array.IndexOf(cup.cup1Teams, 0);
		Assert.Equal(cup.cup1Teams[pos ^ 1], cup.cupOpponent());

		cup.cupResult(2, 1);
		// The opponent's 1 set is stored in its slot, and whichever side of a pair has 2 is the
		// winner.
		Assert.Equal(1, cup.game1Result[pos ^ 1]);
		for (int k = 0; k < 8; k++)
			Assert.Equal(cup.cup1Teams[cup.game1Result[2 * k] == 2 ? 2 * k : 2 * k + 1], cup.cup2Teams[k]);
		Assert.Equal(0, cup.cup2Teams[pos / 2]);
		cup.cupResult(2, 0);
		int[] semi = (int[])cup.cup3Teams.Clone();
		// Losing the semi-final keeps the cup running: semi winners fill cup4Teams 0 and 1 and
		// losers fill 2 and 3.
		cup.cupResult(0, 2);
		Assert.True(staticGameSettings.isCup);
		for (int k = 0; k < 2; k++)
		{
			int winner = cup.game3Result[2 * k] == 2 ? 2 * k : 2 * k + 1;
			Assert.Equal(semi[winner], cup.cup4Teams[k]);
			Assert.Equal(semi[winner ^ 1], cup.cup4Teams[k + 2]);
		}
		Assert.True(System.Array.IndexOf(cup.cup4Teams, 0) > 1);
		cup.cupResult(2, 0);
		Assert.False(staticGameSettings.isCup);

		cup.startCup();
		Assert.True(staticGameSettings.isCup);
		// Losing in the first round ends the cup at once, so team 0 never reaches round two.
		cup.cupResult(1, 2);
		Assert.False(staticGameSettings.isCup);
		Assert.DoesNotContain(0, cup.cup2Teams);
	}
}
