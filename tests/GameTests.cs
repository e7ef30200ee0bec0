using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test for each thing the game does, each through the scenes the example builds.</summary>
public class GameTests
{
	[Fact]
	public void buttons_move_jump_and_strike_and_the_match_ends_with_coins()
	{
		Load("match");
		Run(1);
		Transform red = Find("redOne");
		float x = red.position.x;
		Do("send Input walkRight true");
		Run(10);
		Do("send Input walkRight false");
		Assert.True(red.position.x > x + 0.5f);

		Do("send Input pressJump true");
		Run(20);
		Assert.True(red.position.y > 6);
		// The ball sits just above and ahead of the raised player, so the next jump press strikes
		// it toward the blue side.
		ball.current.transform.position = red.position + new Vector3(0.5f, 1.5f, 0);
		Do("send Input pressJump true");
		Run(1);
		Assert.True(ball.current.bPlay);
		Assert.True(ball.current.veloX() > 5);

		// The computer keeps playing until the match pauses the game, so the limit has to cover a
		// whole match.
		Assert.True(RunUntil(() => Time.timeScale == 0, 20000));
		Assert.True(GameObject.Find("EndMenu") && GameObject.Find("Mask"));
		int dif = referee.current.redSet - referee.current.blueSet;
		// Mirrors the reward for a base of 2 coins: a set difference of 2 gives ceil(3) = 3 and -1
		// gives ceil(1.67) = 2.
		float multi = dif == 2 ? 1.5f : dif == 1 ? 1.2f : dif == -1 ? 1 / 1.2f : 1 / 1.5f;
		Assert.Equal(Mathf.CeilToInt(2 * multi), staticGameSettings._this.money);
	}

	[Fact]
	public void the_computer_serves_across_the_net()
	{
		Load("match");
		Assert.True(RunUntil(() => ball.current.transform.position.x < 0, 300));
		Assert.True(ball.current.bPlay);
	}

	[Fact]
	public void difficulty_changes_where_the_computer_attacks()
	{
		float attackerSpeed(int dif)
		{
			Load("match");
			Run(1);
			Do("send Enemy setDif " + dif);
			Rigidbody2D body = Find("blueTwo").GetComponent<Rigidbody2D>();
			body.velocity = Vector2.zero;
			Find("blueOne").GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			// The ball counts as in play rather than waiting on a serve, so the computer reacts to
			// its flight.
			ball.current.serveReady = false;
			ball.current.transform.position = new Vector3(3, 8, 0);
			Rigidbody2D ballBody = ball.current.GetComponent<Rigidbody2D>();
			ballBody.velocity = new Vector2(10, 0);
			ballBody.gravityScale = 1;
			Run(1);
			return body.velocity.x;
		}
		// Easy heads for the landing point; hard, which predicts later, holds its place.
		Assert.True(attackerSpeed(4) > 1);
		// Compared to three decimal places.
		Assert.Equal(0, attackerSpeed(8), 3);
	}

	[Fact]
	public void the_ball_picker_keeps_its_choice()
	{
		Load("menu");
		Run(1);
		Do("open BallPanel");
		Do("send ball setSkin 1");
		Assert.Equal("ball1", Find("CurrentBallPicker").GetComponent<Image>().sprite.name);
		// A stored choice outlives the scene, so the match reads it back at load.
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentBall", 0));
		Do("load match");
		Run(1);
		Assert.Equal(1, ballChanger.ball.loadedSkin);
	}

	[Fact]
	public void the_venue_picker_sets_the_score_colours()
	{
		Load("menu");
		Run(1);
		Do("open PlacePanel");
		Do("send place setSkin hala2");
		Assert.Equal("hala2", Find("CurrentPlacePicker").GetComponent<Image>().sprite.name);
		Do("load match");
		Run(1);
		Text points = Find("RedPoints").GetComponent<Text>();
		Assert.Equal(placeChanger.place.colors[1], points.color);
		Assert.True(points.GetComponent<Shadow>().enabled);
		Do("send place setSkin hala1");
		Assert.Equal(placeChanger.place.colors[0], points.color);
		Assert.False(points.GetComponent<Shadow>().enabled);
	}

	[Fact]
	public void the_player_picker_keeps_skins_and_random_slots()
	{
		Load("menu");
		Run(1);
		Do("open RedPanel");
		Do("send redOne/body/Sprite setSkin 5");
		Assert.Equal(5, PlayerPrefs.GetInt("CurrentPlayer1", 0));
		Assert.Equal("idle1", Find("CurrentPlayer1").GetComponent<Image>().sprite.name);
		Do("send redOne/body/Sprite setRandom");
		// -1 marks the slot as random.
		Assert.Equal(-1, PlayerPrefs.GetInt("CurrentPlayer1", 0));
		Assert.True(staticGameSettings._this.randomSkins[0]);

		// With only skin 7 left, the random slot has exactly one skin it can load.
		staticGameSettings._this.availablePlayers.RemoveAll(i => i != 7);
		Do("load match");
		Run(1);
		changeTeam skin = Find("redOne/body/Sprite").GetComponent<changeTeam>();
		Assert.Equal(7, skin.loadedSkin);
		Assert.Equal(2, skin.atlas.Length);
	}

	[Fact]
	public void the_cup_draws_dresses_the_opponent_and_moves_the_player_on()
	{
		Load("menu");
		Run(1);
		Do("send GameSettings startCup");
		Do("open CupPanel");
		cupResults cup = Find("CupPanel").GetComponent<cupResults>();
		Assert.Single(cup.game1Name, t => t.text == "P1");
		Assert.Equal(new[] { true, false, false, false }, cup.btn.Select(b => b.activeSelf));

		Do("load match");
		Run(1);
		string opponent = staticGameSettings._this.cupTeamNames[staticGameSettings._this.cupOpponent()].ToLower();
		foreach (string blue in new[] { "blueOne", "blueTwo" })
			Assert.Equal(opponent, changeTeam.teamNames[Find(blue + "/body/Sprite").GetComponent<changeTeam>().loadedSkin]);
		for (int i = 0; i < 10; i++)
			Point(true);
		Do("load menu");
		Do("open CupPanel");
		cup = Find("CupPanel").GetComponent<cupResults>();
		Assert.Single(cup.game2Name, t => t.text == "P1");
		Assert.Equal(new[] { false, true, false, false }, cup.btn.Select(b => b.activeSelf));

		for (int i = 0; i < 3; i++)
			staticGameSettings._this.cupResult(2, 0);
		int money = staticGameSettings._this.money;
		Do("close CupPanel");
		Do("open CupPanel");
		Assert.Equal("You won the CUP!", cup.header.text);
		Assert.Equal(money + 30, staticGameSettings._this.money);
		// Opening the panel again must not pay the cup prize a second time.
		Do("close CupPanel");
		Do("open CupPanel");
		Assert.Equal(money + 30, staticGameSettings._this.money);

		Do("send GameSettings startCup");
		staticGameSettings._this.cupResult(0, 2);
		Do("close CupPanel");
		Do("open CupPanel");
		Assert.Equal(new[] { false, false, true, false }, cup.btn.Select(b => b.activeSelf));
	}

	[Fact]
	public void a_finished_ad_pays_after_the_cool_down()
	{
		Load("menu");
		Run(1);
		Image playImage = Find("PlayBtn").GetComponent<Image>();
		Do("send AdController showAd");
		Assert.True(playImage.enabled);
		// Waits out the cool-down. The default result is not Finished, so this showing pays
		// nothing.
		Run(3000);
		Do("send AdController showAd");
		Assert.Equal(0, staticGameSettings._this.money);
		Assert.False(playImage.enabled);
		Assert.False(playImage.GetComponent<Button>().enabled);
		Advertisement.result = ShowResult.Finished;
		Do("send AdController showAd");
		Assert.Equal(20, staticGameSettings._this.money);
		// Only one payment per cool-down.
		Do("send AdController showAd");
		Assert.Equal(20, staticGameSettings._this.money);
	}

	[Fact]
	public void f9_takes_five_screenshots()
	{
		Load("menu");
		string folder = Path.Combine(Application.dataPath, "screenshots");
		Camera camera = Camera.main;
		float size = camera.orthographicSize;
		try
		{
			Do("key f9");
			Run(1);
			// A PNG keeps width at bytes 16-19 and height at bytes 20-23 in its IHDR chunk, both
			// big-endian.
			var sizes = Directory.GetFiles(folder).Select(f => File.ReadAllBytes(f))
				.Select(png => (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]) + "x" + (png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]));
			Assert.Equal(new[] { "1136x640", "1334x750", "2048x1536", "2208x1242", "960x640" }, sizes.OrderBy(s => s));
			// The camera size is put back once the shots are taken.
			Assert.Equal(size, camera.orthographicSize, 4);
		}
		finally
		{
			// Removing the folder lets each run count only its own five files.
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void joins_spawn_teams_and_the_network_ball_is_played()
	{
		Load("multi");
		Run(1);
		Do("join");
		Assert.Same(Find("redOne").GetComponent<MultiPlayerControl>(), MultiInput.current.playerOne);
		Assert.Same(Find("redTwo").GetComponent<MultiPlayerControl>(), MultiInput.current.playerTwo);
		Run(130);
		// After the pause the ball waits at the red serve.
		Assert.Equal(MultiReferee.current.redServe.position, MultiBall.current.transform.position);

		Transform red = Find("redOne");
		// Puts the player just below and left of the ball, so the jump strikes it.
		red.position = MultiBall.current.transform.position - new Vector3(0.2f, 1.8f, 0);
		Do("send Input pressJump true");
		Run(1);
		Assert.True(MultiBall.current.bPlay);
		Assert.True(MultiBall.current.veloX() > 5);
		Assert.True(RunUntil(() => MultiReferee.current.scores[0].text == "1", 500));

		Do("join");
		Assert.Contains(NetworkServer.spawned, o => o && o.name == "blueOne");
		Assert.Same(Find("blueTwo").GetComponent<MultiPlayerControl>(), MultiInput.current.playerTwo);
	}

	[Fact]
	public void music_follows_the_fade_and_walking_is_heard()
	{
		Load("menu");
		Run(100);
		AudioSource music = Find("Music").GetComponent<AudioSource>();
		Assert.Equal(0.3f, music.volume, 4);
		Find("Canvas").GetComponent<CanvasGroup>().alpha = 0.5f;
		Run(1);
		// Music volume follows the canvas fade: 0.3 × 0.5 = 0.15.
		Assert.Equal(0.15f, music.volume, 4);

		Do("load match");
		Run(80);
		playerControl red = Find("redOne").GetComponent<playerControl>();
		Do("send Input walkRight true");
		Run(1);
		Assert.Equal(0.8f, red.walkSource.volume);
		Time.timeScale = 0;
		Run(1);
		// A paused game silences walking.
		Assert.Equal(0, red.walkSource.volume);
	}
}
