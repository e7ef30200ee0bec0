// The start: plays Unity's part. It loads the menu, then reads one command a line and prints what
// happened; `help` lists the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The console's command set: Do turns one input line into one reply string, and Send and State
/// serve the send and state commands. Every reply is text, so a failing command comes back as a
/// message and the loop in Main goes on.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Shown for help, for an empty line, after an unknown command and after a missing argument.
	/// </summary>
	const string help = "load menu|match|multi, run N, send OBJECT METHOD [ARG], open PANEL, close PANEL, key NAME, join, drive red|blue, state, quit";

	public static void Main()
	{
		// A scene is loaded before the first prompt, so state and send have objects to find from
		// the start.
		Console.WriteLine(Do("load menu"));
		string line;
		// Stops at end of input, where ReadLine gives null, or at a line that is quit after
		// trimming; quit itself never reaches Do.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.WriteLine(Do(line));
	}

	public static string Do(string line)
	{
		// Empty entries are dropped, so repeated spaces make no empty words and a blank line gives
		// no words at all; a name that holds a space cannot be passed as one word.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			// No words maps to the empty case, which answers with help.
			switch (w.Length == 0 ? "" : w[0])
			{
			case "load":
				// A missing scene name makes w[1] throw IndexOutOfRangeException, which the first
				// catch reports as a missing argument.
				if (!new[] { "menu", "match", "multi" }.Contains(w[1]))
					return "no scene " + w[1];
				Scenes.Load(w[1]);
				return "loaded " + w[1];
			case "run":
				// A word that is not a number throws FormatException and comes back as an error
				// line; zero or a negative count runs no frame.
				int frames = int.Parse(w[1]);
				for (int i = 0; i < frames; i++)
					Engine.Frame();
				return string.Format(CultureInfo.InvariantCulture, "ran {0} frames, time {1:F2}", frames, Time.time);
			case "send":
				// Only the fourth word becomes the argument; later words are dropped, and with
				// just three words the method gets null.
				return Send(w[1], w[2], w.Length > 3 ? w[3] : null);
			case "open":
			case "close":
				// Keys are the names Scenes.Panel registered for the loaded scene, matched
				// case-sensitively.
				if (!Scenes.panels.ContainsKey(w[1]))
					return "no panel " + w[1] + " (" + string.Join(", ", Scenes.panels.Keys) + ")";
				// The command word chooses the state: open activates the panel, close deactivates
				// it.
				Scenes.panels[w[1]].SetActive(w[0] == "open");
				return w[0] + " " + w[1];
			case "key":
				Engine.Press(w[1]);
				return "key " + w[1] + " is down for the next frame";
			case "join":
				// Scenes.Load sets player only for the multi scene, so null here means another
				// scene is loaded.
				if (Scenes.player == null)
					return "join needs the multi scene";
				// Each join adds a fresh copy of the prefab, so joining twice adds two players.
				NetworkServer.AddLocalPlayer((GameObject)UnityEngine.Object.Instantiate(Scenes.player));
				return "a local player joined";
			case "drive":
				// Plays the other device: its buttons drive that team, bound as MultiSpawner binds them.
				if (Scenes.player == null)
					return "drive needs the multi scene";
				if (w[1] != "red" && w[1] != "blue")
					return "no team " + w[1] + " (red, blue)";
				// Team objects carry the names from Scenes.players, so drive red looks for redOne
				// and redTwo.
				GameObject one = GameObject.Find(w[1] + "One"), two = GameObject.Find(w[1] + "Two");
				// Unity's bool conversion is false for a missing or destroyed object, so both
				// players must exist.
				if (!one || !two)
					return w[1] + " has not joined yet";
				MultiInput.current.playerOne = one.GetComponent<MultiPlayerControl>();
				MultiInput.current.playerTwo = two.GetComponent<MultiPlayerControl>();
				return "the buttons drive " + w[1];
			case "state":
				return State();
			case "help":
			case "":
				return help;
			}
			return "unknown command: " + line + " (" + help + ")";
		}
		catch (IndexOutOfRangeException)
		{
			// Too few words, such as open with no panel name, end up here.
			return "missing argument (" + help + ")";
		}
		catch (Exception e)
		{
			// Methods invoked through reflection have their exceptions wrapped in
			// TargetInvocationException, so the inner exception's message is shown when there is
			// one.
			return "error: " + (e.InnerException ?? e).Message;
		}
	}

	/// <summary>The event a button sends: the first component of the object with that public method.</summary>
	static string Send(string path, string method, string arg)
	{
		// GameObject.Find takes a plain name or a slash path such as redOne/body/Sprite.
		GameObject go = GameObject.Find(path);
		if (go == null)
			return "no active object " + path;
		foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
		{
			// Components are tried in the order GetComponents returns them, and the first one with
			// the method wins; an overloaded method name makes GetMethod throw
			// AmbiguousMatchException, which comes back as an error.
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
			if (m == null)
				continue;
			// The single argument string is converted to each parameter's type, so send referee
			// scoreTeam true calls scoreTeam(true); a two-parameter method gets the same value
			// twice, and a parameterless one ignores the argument.
			m.Invoke(c, m.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			return "sent " + c.GetType().Name + "." + method + "(" + arg + ")";
		}
		return "no public method " + method + " on " + path;
	}

	/// <summary>
	/// Builds a multi-line report with one section per object that Find locates, so a section
	/// missing from the reply means its object is absent or inactive in this scene.
	/// </summary>
	static string State()
	{
		var s = new StringBuilder();
		s.AppendFormat(CultureInfo.InvariantCulture, "time {0:F2}, timeScale {1}, money {2}, cup {3}\n", Time.time, Time.timeScale, staticGameSettings._this.money, staticGameSettings.isCup);
		// Lists only the panels that are active right now.
		s.AppendLine("open: " + string.Join(", ", Scenes.panels.Where(p => p.Value.activeSelf).Select(p => p.Key)));
		GameObject rules = GameObject.Find("referee");
		if (rules)
		{
			referee r = rules.GetComponent<referee>();
			s.AppendFormat("points {0}-{1}, sets {2}-{3} (red-blue), score colour {4}, shadow {5}\n", r.scores[0].text, r.scores[1].text,
				r.scores[2].text, r.scores[3].text, r.scores[0].color, r.scores[0].GetComponent<Shadow>().enabled);
		}
		// Whichever of the single-player ball and the network ball exists is read through dynamic.
		// The object cast gives the conditional a single type, and the members are looked up at
		// run time on the real type.
		dynamic b = ball.current ? (object)ball.current : MultiBall.current ? MultiBall.current : null;
		if (b != null)
			s.AppendFormat("ball {0}, velocity {1}, in play {2}, serve ready {3}\n", b.transform.position, b.GetComponent<Rigidbody2D>().velocity, b.bPlay, b.serveReady);
		foreach (string name in new[] { "redOne", "redTwo", "blueOne", "blueTwo" })
		{
			GameObject p = GameObject.Find(name);
			if (!p)
				continue;
			changeTeam skin = p.transform.Find("body/Sprite").GetComponent<changeTeam>();
			// A loadedSkin below zero means no skin was loaded; any other value indexes
			// changeTeam.teamNames.
			s.AppendFormat("{0}: skin {1}", name, skin.loadedSkin >= 0 ? changeTeam.teamNames[skin.loadedSkin] : "none");
			// Same approach as for the ball: a player has either a playerControl or a
			// MultiPlayerControl, and grounded and walkSource are read from whichever one is
			// found.
			dynamic control = (object)p.GetComponent<playerControl>() ?? p.GetComponent<MultiPlayerControl>();
			if (control != null)
				s.AppendFormat(", at {0}, grounded {1}, walking volume {2}", p.transform.position, control.grounded, control.walkSource.volume);
			// Scenes.Player enables the arrow only on each team's first player, so this marks the
			// player the buttons move.
			if (p.transform.Find("arrow") && p.transform.Find("arrow").GetComponent<SpriteRenderer>().enabled)
				s.Append(", driven by the buttons");
			s.AppendLine();
		}
		if (ballChanger.ball)
			s.AppendLine("ball skin " + ballChanger.ball.loadedSkin + (placeChanger.place ? ", venue " + placeChanger.place.loadedSkin : ""));
		foreach (string picker in new[] { "CurrentBallPicker", "CurrentPlacePicker", "CurrentPlayer1", "CurrentPlayer2", "CurrentPlayer3", "CurrentPlayer4" })
		{
			GameObject p = GameObject.Find(picker);
			if (p)
				s.AppendLine("picker " + picker + " shows " + (p.GetComponent<Image>().sprite ? p.GetComponent<Image>().sprite.name : "nothing"));
		}
		// int.MinValue as the default tells a key that was never set, shown as -, apart from a
		// stored zero.
		s.AppendLine("prefs: " + string.Join(", ", new[] { "CurrentBall", "CurrentPlayer1", "CurrentPlayer2", "CurrentPlayer3", "CurrentPlayer4", "money" }
			.Select(k => k + " " + (PlayerPrefs.GetInt(k, int.MinValue) == int.MinValue ? "-" : PlayerPrefs.GetInt(k).ToString())))
			+ ", CurrentPlace " + PlayerPrefs.GetString("CurrentPlace", "-"));
		GameObject cupPanel = GameObject.Find("CupPanel");
		if (cupPanel)
		{
			cupResults cup = cupPanel.GetComponent<cupResults>();
			Text[][] names = { cup.game1Name, cup.game2Name, cup.game3Name, cup.game4Name };
			Text[][] scores = { cup.game1Score, cup.game2Score, cup.game3Score, cup.game4Score };
			// Round r pairs each name text with the score text at the same index; the four rounds
			// hold 16, 8, 4 and 4 entries.
			for (int r = 0; r < 4; r++)
				s.AppendLine("round " + (r + 1) + ": " + string.Join(" ", names[r].Select((t, i) => t.text + ":" + scores[r][i].text)));
			// Lists the cup buttons that are active now, then the header and the coins only when
			// their objects are shown.
			s.AppendLine("cup button " + string.Join(", ", cup.btn.Where(o => o.activeSelf).Select(o => o.name))
				+ (cup.header.gameObject.activeSelf ? ", " + cup.header.text : "") + (cup.coins.transform.parent.gameObject.activeSelf ? " coins " + cup.coins.text : ""));
		}
		GameObject play = GameObject.Find("PlayBtn");
		if (play)
			s.AppendFormat(CultureInfo.InvariantCulture, "play button enabled {0}, alpha {1}, image {2}, ad delay {3:F2}\n", play.GetComponent<Button>().enabled,
				play.GetComponent<CanvasGroup>().alpha, play.GetComponent<Image>().enabled, AdController._this.delay);
		GameObject music = GameObject.Find("Music");
		if (music)
			s.AppendFormat(CultureInfo.InvariantCulture, "music on {0}, volume {1:F2}, canvas alpha {2:F2}\n", music.GetComponent<AudioSource>().enabled,
				music.GetComponent<AudioSource>().volume, GameObject.Find("Canvas").GetComponent<CanvasGroup>().alpha);
		// The spawned list can hold destroyed objects; the bool conversion filters them out of
		// both the test and the list.
		if (NetworkServer.spawned.Any(o => o))
			s.AppendLine("spawned: " + string.Join(", ", NetworkServer.spawned.Where(o => o).Select(o => o.name)));
		// TrimEnd drops the final line break so the reply ends on text.
		return s.ToString().TrimEnd();
	}
}
