// Plays Unity's part: builds the scenes that the project has no files for, the way Unity loads a
// scene (objects inactive while their fields are set, then activated). The numbers are scene
// values chosen so that play happens. No game rule lives here.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each load rebuilds the named scene from code. Load clears what the last scene left, makes the
/// shared objects and calls Menu, Match or Multi. Only after that does it activate the roots that
/// Make gathered.
/// </summary>
public static class Scenes
{
	/// <summary>Objects that start closed, for open and close.</summary>
	public static readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

	/// <summary>The network player prefab that join adds.</summary>
	public static GameObject player;

	/// <summary>
	/// The roots made inactive during the current Load; the list is cleared after activation so the
	/// next load starts empty.
	/// </summary>
	static readonly List<GameObject> loading = new List<GameObject>();
	/// <summary>
	/// Indexes 0 and 1 are team 1 (red) and 2 and 3 are team 2 (blue); even indexes are each team's
	/// first player.
	/// </summary>
	static readonly string[] players = { "redOne", "redTwo", "blueOne", "blueTwo" };

	public static void Load(string scene)
	{
		// panels and player are cleared so that open, close, join and drive cannot reach objects
		// of the scene just left.
		Engine.Unload();
		panels.Clear();
		player = null;
		// Made on every load. From the second load on, if the first settings object still exists,
		// this copy's Awake finds _this set and destroys itself, so money and the cup state carry
		// over.
		Make("GameSettings").AddComponent<staticGameSettings>();
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		// An orthographic camera shows orthographicSize times aspect to each side, so this fixes
		// the half-width at 15.44 on any screen; at 16:9 the size is about 8.69.
		camera.orthographicSize = 15.44f / camera.aspect;
		cam.AddComponent<AudioSource>();
		cam.AddComponent<ScreenCapture>();
		// One trail prefab feeds the pools of all four players.
		GameObject trail = Prefab("trail");
		trail.AddComponent<SpriteRenderer>();
		trail.AddComponent<trailFade>();
		if (scene == "menu")
			Menu(trail);
		else if (scene == "match")
			Match(trail);
		else
			Multi(trail);
		// Only roots are in the list; children follow their parent, and panels stay inactive
		// because Panel never adds them.
		foreach (GameObject go in loading)
			go.SetActive(true);
		loading.Clear();
	}

	static void Menu(GameObject trail)
	{
		// Skin indexes 1 to 4 follow the order of players.
		for (int i = 0; i < 4; i++)
			Skin(Make(players[i]), i + 1, trail);
		GameObject ballPreview = Make("ball");
		ballPreview.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("balls/ball0/ball1");
		ballPreview.AddComponent<ballChanger>();
		// The menu has no score texts for the venue to colour.
		Place(new Text[0]);

		// The picker is made as a child of an inactive panel, so it stays hidden until open
		// activates the panel.
		Make("CurrentBallPicker", Panel("BallPanel").transform).AddComponent<Image>();
		panels["BallPanel"].AddComponent<ballOpen>();
		Make("CurrentPlacePicker", Panel("PlacePanel").transform).AddComponent<Image>();
		panels["PlacePanel"].AddComponent<placeOpen>();
		Panel("RedPanel");
		Panel("BluePanel");
		for (int i = 1; i <= 4; i++)
		{
			// Pickers 1 and 2 go under RedPanel, pickers 3 and 4 under BluePanel.
			GameObject picker = Make("CurrentPlayer" + i, panels[i < 3 ? "RedPanel" : "BluePanel"].transform);
			picker.AddComponent<Image>();
			Make("Image", picker.transform).AddComponent<Image>();
			picker.AddComponent<playerOpen>().ind = i;
		}

		// The text counts 16, 8, 4 and 4 match cup1Teams to cup4Teams in staticGameSettings, one
		// text per team slot.
		cupResults cup = Panel("CupPanel").AddComponent<cupResults>();
		cup.game1Name = Texts(cup, "name1_", 16);
		cup.game2Name = Texts(cup, "name2_", 8);
		cup.game3Name = Texts(cup, "name3_", 4);
		cup.game4Name = Texts(cup, "name4_", 4);
		cup.game1Score = Texts(cup, "score1_", 16);
		cup.game2Score = Texts(cup, "score2_", 8);
		cup.game3Score = Texts(cup, "score3_", 4);
		cup.game4Score = Texts(cup, "score4_", 4);
		// State lists these by name when they are active; the order is start, next, out, end.
		cup.btn = new[] { Make("StartBtn", cup.transform), Make("NextBtn", cup.transform), Make("OutBtn", cup.transform), Make("EndBtn", cup.transform) };
		cup.colors = new[] { new Color(1, 0.8f, 0), Color.white, new Color(0, 1, 0), new Color(1, 0, 0) };
		cup.header = Make("Header", cup.transform).AddComponent<Text>();
		cup.coins = Make("Text", Make("Coins", cup.transform).transform).AddComponent<Text>();

		GameObject play = Make("PlayBtn");
		play.AddComponent<Button>();
		play.AddComponent<CanvasGroup>();
		play.AddComponent<Image>();
		play.AddComponent<btnActive>();
		Make("AdController").AddComponent<AdController>().playBtn = play;

		GameObject music = Make("Music");
		opacityToVolume fade = music.AddComponent<opacityToVolume>();
		fade.audSource = music.AddComponent<AudioSource>();
		// The source starts disabled; state reports whether it has been turned on since.
		fade.audSource.enabled = false;
		fade.canvasGroup = Make("Canvas").AddComponent<CanvasGroup>();
	}

	static void Match(GameObject trail)
	{
		Court();
		// The ball starts at (7, 9), the same point as blueServe in Referee.
		Ball<ball>(Make("ball", null, 7, 9));
		playerControl[] pcs = new playerControl[4];
		for (int i = 0; i < 4; i++)
			pcs[i] = Player<playerControl>(Make(players[i], null, i < 2 ? -6 - 2 * i : 6 + 2 * (i - 2), 3.27f), i < 2 ? 1 : 2, i % 2 == 0, trail);
		input controls = Controls<input>();
		controls.playerOne = pcs[0];
		controls.playerTwo = pcs[1];
		enemy computer = Enemy();
		// Blue's players get enemyAI, so the computer plays team 2 while input drives red.
		computer.playerOne = pcs[2].gameObject.AddComponent<enemyAI>();
		computer.playerTwo = pcs[3].gameObject.AddComponent<enemyAI>();
		Text[] scores = Referee<referee>();
		Place(scores);

		GameObject end = Make("finish");
		finish f = end.AddComponent<finish>();
		// MenuManager sits on the same object as finish.
		f.MenuController = end.AddComponent<MenuManager>();
		f.pauseMenu = Panel("EndMenu").AddComponent<Menu>();
		f.loadingMask = Panel("Mask").AddComponent<Menu>();
	}

	static void Multi(GameObject trail)
	{
		Court();
		Controls<MultiInput>();
		Referee<MultiReferee>();
		Enemy();
		// Made with Prefab, not Make, so neither this ball nor the players below are put in
		// loading or activated here; the spawner holds them as prefabs.
		GameObject multiBall = Prefab("MultiBall");
		Ball<MultiBall>(multiBall);
		player = Prefab("Player");
		MultiSpawner spawner = player.AddComponent<MultiSpawner>();
		spawner.multiBallPrefab = multiBall;
		GameObject[] prefabs = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			prefabs[i] = Prefab("Multi" + players[i]);
			// The type is MultiPlayerControl, so all four players get an arrow, lit only on each
			// team's first player.
			Player<MultiPlayerControl>(prefabs[i], i < 2 ? 1 : 2, i % 2 == 0, trail);
		}
		spawner.multiP1Prefab = prefabs[0];
		spawner.multiP2Prefab = prefabs[1];
		spawner.multiE1Prefab = prefabs[2];
		spawner.multiE2Prefab = prefabs[3];
		spawner.testObj = Prefab("TestObj");
	}

	/// <summary>A new object: a root starts inactive and is activated with the scene.</summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		// A root starts inactive and waits in loading; a child keeps its own active flag and
		// follows its parent. With a parent, x and y are relative to it.
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			loading.Add(go);
		}
		else
		{
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// A panel is not added to loading, so it stays closed after the load until open; a second
	/// panel with the same name replaces the first in panels.
	/// </summary>
	static GameObject Panel(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return panels[name] = go;
	}

	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Engine.Prefab(go);
		return go;
	}

	/// <summary>
	/// Children of the cup named with the prefix and an index, for example name1_0 to name1_15.
	/// </summary>
	static Text[] Texts(cupResults cup, string name, int count)
	{
		Text[] texts = new Text[count];
		for (int i = 0; i < count; i++)
			texts[i] = Make(name + i, cup.transform).AddComponent<Text>();
		return texts;
	}

	static void Court()
	{
		Make("middle");
		// A centre of 1.47 and a height of 2 put the ground's top at 2.47; the net, with centre
		// 3.985 and height 3.03, stands from 2.47 to 5.5.
		Wall("Ground", "Ground", 0, 1.47f, 40, 2).layer = LayerMask.NameToLayer("Ground");
		Wall("Net", "Net", 0, 3.985f, 0.2f, 3.03f);
		// Edges centred at ±16.5 and 1 wide have inner faces at ±16, just beyond the camera's
		// half-width of 15.44.
		Wall("EdgeLeft", "Edge", -16.5f, 15, 1, 30);
		Wall("EdgeRight", "Edge", 16.5f, 15, 1, 30);
	}

	static GameObject Wall(string name, string tag, float x, float y, float width, float height)
	{
		GameObject go = Make(name, null, x, y);
		go.tag = tag;
		go.AddComponent<Collider2D>().size = new Vector2(width, height);
		return go;
	}

	static void Ball<T>(GameObject go) where T : Component, new()
	{
		go.tag = "Ball";
		// A light ball, a fifth of a player's 0.5 mass.
		go.AddComponent<Rigidbody2D>().mass = 0.1f;
		go.AddComponent<Collider2D>();
		go.AddComponent<Animator>();
		go.AddComponent<T>();
		GameObject sprite = Make("sprite", go.transform);
		sprite.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("balls/ball0/ball1");
		sprite.AddComponent<ballChanger>();
	}

	/// <summary>The parts of a player that its skin uses; the menu's previews are only these.</summary>
	static void Skin(GameObject go, int ind, GameObject trail)
	{
		// Six trail pieces are pooled for each player.
		objectPoolScript pool = go.AddComponent<objectPoolScript>();
		pool.pooledObject = trail;
		pool.startQuanity = 6;
		GameObject sprite = Make("Sprite", Make("body", go.transform).transform);
		sprite.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("teams/empty/idle1");
		sprite.AddComponent<Animator>();
		sprite.AddComponent<flipSprite>();
		changeTeam skin = sprite.AddComponent<changeTeam>();
		skin.thisInd = ind;
		// The atlas saved with the scene; a random slot keeps it until the match dresses it.
		skin.atlas = Resources.LoadAll<Sprite>("teams/" + changeTeam.teamNames[ind < 3 ? 0 : 1]);
	}

	static T Player<T>(GameObject go, int team, bool one, GameObject trail) where T : Component, new()
	{
		// Team 1 gives indexes 1 and 2 and team 2 gives 3 and 4, with the first player taking the
		// lower one: team 2, second player gives (2-1)*2+2 = 4.
		Skin(go, (team - 1) * 2 + (one ? 1 : 2), trail);
		go.tag = "Player";
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.mass = 0.5f;
		body.gravityScale = 2;
		go.AddComponent<Collider2D>().size = new Vector2(0.8f, 1.6f);
		// At -0.9 below the centre of 3.27, the check sits at 2.37, 0.1 inside the ground.
		Make("groundCheck", go.transform, 0, -0.9f);
		// The arrow marks the player the buttons drive; the computer's players have none.
		if (team == 1 || typeof(T) == typeof(MultiPlayerControl))
			Make("arrow", go.transform, 0, 2).AddComponent<SpriteRenderer>().enabled = one;
		// bar is a child of barBG, 1.5 above the player's centre.
		Make("bar", Make("barBG", go.transform, 0, 1.5f).transform);
		// dynamic lets both control types be set through the same field names without a shared
		// type; a name that neither type has fails only at run time.
		dynamic control = go.AddComponent<T>();
		control.team = team;
		control.playerOne = one;
		control.jumpForce = 12f;
		control.maxSpeed = 8f;
		control.walkSource = go.AddComponent<AudioSource>();
		return control;
	}

	static T Controls<T>() where T : Component, new()
	{
		GameObject go = Make("Input");
		// Enemy mirrors these positions: -3 and -9 here, 3 and 9 there.
		Make("posOne", go.transform, -3, 0);
		Make("posTwo", go.transform, -9, 0);
		dynamic controls = go.AddComponent<T>();
		// The buttons are left, right and jump; the sprite arrays hold three null entries in the
		// same order.
		controls.btnImgs = new[] { Make("LeftBtn").AddComponent<Image>(), Make("RightBtn").AddComponent<Image>(), Make("JumpBtn").AddComponent<Image>() };
		controls.normalBtn = new Sprite[3];
		controls.pressedBtn = new Sprite[3];
		return controls;
	}

	static enemy Enemy()
	{
		GameObject go = Make("Enemy");
		Make("enemyPosOne", go.transform, 3, 0);
		Make("enemyPosTwo", go.transform, 9, 0);
		return go.AddComponent<enemy>();
	}

	static Text[] Referee<T>() where T : referee, new()
	{
		GameObject go = Make("referee");
		T rules = go.AddComponent<T>();
		// A set ends at 5 points and the match at 2 sets, so the shortest match is 10 rallies won.
		rules.setTo = 5;
		rules.firstTo = 2;
		// The referee root sits at the origin, so these local points are world points: red serves
		// from (-7, 9), blue from (7, 9).
		rules.redServe = Make("redServe", go.transform, -7, 9).transform;
		rules.blueServe = Make("blueServe", go.transform, 7, 9).transform;
		rules.scores = new Text[4];
		string[] names = { "RedPoints", "BluePoints", "RedSets", "BlueSets" };
		for (int i = 0; i < 4; i++)
		{
			// Roots in the order red points, blue points, red sets, blue sets, which is the order
			// State reads them.
			rules.scores[i] = Make(names[i]).AddComponent<Text>();
			rules.scores[i].gameObject.AddComponent<Shadow>();
		}
		return rules.scores;
	}

	static void Place(Text[] scores)
	{
		GameObject go = Make("place");
		go.AddComponent<SpriteRenderer>();
		placeChanger venue = go.AddComponent<placeChanger>();
		venue.scores = scores;
		// The venue gets the referee's texts in a match and an empty array on the menu.
		venue.colors = new[] { Color.white, new Color(1, 0.9f, 0.2f) };
	}
}
