// The player: does the engine's part for the game's three scenes. It lays them out as the editor
// would, turns typed commands into frames, taps and clicks, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player {
	/// <summary>
	/// The manager script of the scene last laid out. Do sends click commands to it, and Do and
	/// Screen test whether it is a levelselectmanager. Each LayOut branch sets it, and it keeps its
	/// value until the next load.
	/// </summary>
	static MonoBehaviour manager;

	public static void Main() {
		Console.WriteLine(Start());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine(Do(line));
		}
	}

	/// <summary>
	/// LayOut must be registered before the first Frame. LoadLevel only records the scene name; it
	/// is Frame that clears the old scene, calls LayOut, and then runs Start and Update once.
	/// </summary>
	public static string Start() {
		Engine.LayOut = LayOut;
		Application.LoadLevel("menuscene");
		Engine.Frame(false);
		return Screen();
	}

	public static string Do(string command) {
		// Words are split on single spaces, so two spaces in a row give an empty argument; words
		// after the second are ignored.
		string[] w = command.Trim().Split(' ');
		string arg = w.Length > 1 ? w[1] : "";
		if (w[0] == "tap") {
			Engine.Frame(true);
		} else if (w[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) {
			// A wait runs Math.Round(S * 60) frames: wait 1.2 runs 72, and wait 0.02 runs one
			// because 1.2 rounds to 1.
			for (int i = 0; i < Math.Round(s * 60); i++) {
				Engine.Frame(false);
			}
		} else if (w[0] == "click" && Engine.Call(manager, arg)) {
			Engine.Frame(false);
		} else if (w[0] == "level" && manager is levelselectmanager m) {
			// Locked grid entries have no scrollbutton and an unknown name finds no child, so in
			// both cases b is null and only the screen comes back.
			scrollbutton b = m.scrollpanel.transform.FindChild(arg)?.GetComponent<scrollbutton>();
			if (b != null) {
				Engine.Call(b, "OnPointerClick", new PointerEventData { selectedObject = b.gameObject });
				Engine.Frame(false);
			}
		} else {
			// Reached by an unknown word, by a wait whose number does not parse, or by a level
			// command outside the level select.
			return "commands: tap, wait S, click NAME (a handler of " + manager.GetType().Name + "), level N (in the level select)";
		}
		return Screen();
	}

	static string Screen() {
		ball[] balls = Engine.scene.Select(o => o.GetComponent<ball>()).Where(b => b != null).ToArray();
		// Balls are counted apart from the object list: first those with orbit set, then the rest,
		// which are reported as waiting.
		string line = Engine.loaded + " t=" + F(Time.time) + " camera " + F(Camera.main.transform.position) + " balls: " + balls.Count(b => b.orbit) + " orbit " + balls.Count(b => !b.orbit) + " wait |";
		foreach (GameObject o in Engine.scene.Where(o => o.activeInHierarchy && o.GetComponent<ball>() == null && !InGrid(o))) {
			string text = o.GetComponent<Text>()?.text;
			line += " " + o.name + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", " ") + "\"");
		}
		if (manager is levelselectmanager m) {
			var grid = m.scrollpanel.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
			// Children of scrollpanel that have a scrollbutton are listed by name, and every other
			// child counts as locked.
			line += " | grid " + string.Join(" ", grid.Where(o => o.GetComponent<scrollbutton>() != null).Select(o => o.name)) + ", locked " + grid.Count(o => o.GetComponent<scrollbutton>() == null);
		}
		return line;
	}

	static bool InGrid(GameObject o) {
		for (Transform t = o.transform.parent; t != null; t = t.parent) {
			if (t.gameObject.name == "scrollpanel") {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Prints at most two decimals with a point in any culture: 1/60 prints as 0.02 and -10 as -10.
	/// </summary>
	static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	static string F(Vector3 v) { return "(" + F(v.x) + "," + F(v.y) + "," + F(v.z) + ")"; }

	/// <summary>
	/// Builds what each scene needs and fills the manager's fields; objects made inactive stay
	/// hidden until the game shows them. A scene name that matches no branch gets only the camera
	/// and leaves manager unchanged.
	/// </summary>
	static void LayOut(string scene) {
		GameObject cam = Make("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		if (scene == "menuscene") {
			cam.AddComponent<AudioSource>();
			menumanager m = cam.AddComponent<menumanager>();
			m.bal = Ball();
			m.removeadsButton = Make("removeadsButton");
			m.paneltutorial = Sign();
			m.geluidaanimage = Make("geluidaanimage");
			m.geluiduitimage = Make("geluiduitimage");
			manager = m;
		}
		if (scene == "levelselectscene") {
			levelselectmanager m = cam.AddComponent<levelselectmanager>();
			m.unlockbutton = Make("unlockbutton");
			m.scrollpanel = Make("scrollpanel");
			m.scrollbutton = Make("scrollbutton");
			// The scrollbutton template gets its component and a Text child, and then Prefab takes
			// it out of the scene, so only its copies appear.
			m.scrollbutton.AddComponent<scrollbutton>();
			Label("Text", m.scrollbutton);
			Engine.Prefab(m.scrollbutton);
			m.scrollbuttonlock = Make("scrollbuttonlock");
			Engine.Prefab(m.scrollbuttonlock);
			manager = m;
		}
		if (scene == "sportscene") {
			cam.AddComponent<AudioSource>();
			gamemanager g = cam.AddComponent<gamemanager>();
			g.bal = Ball();
			g.levellabel = Label("levellabel", null);
			g.balnrlabel = Label("balnrlabel", null);
			g.afteltijdtext = Label("afteltijdtext", null).GetComponent<Text>();
			g.paneltutorial = Sign();
			g.nuke = Make("nuke", null, false);
			g.nuke.AddComponent<HTExplosion>();
			g.panelsucces = Make("panelsucces", null, false);
			g.removeadsbutton1 = Make("removeadsbutton1", g.panelsucces);
			g.panel = Make("panel", null, false);
			g.removeadsbutton2 = Make("removeadsbutton2", g.panel);
			// Clips are only named; PlayOneShot prints that name, and the tests look for it.
			g.touchgeluid = new AudioClip { name = "touchgeluid" };
			g.gameovergeluid = new AudioClip { name = "gameovergeluid" };
			g.succesgeluid = new AudioClip { name = "succesgeluid" };
			manager = g;
		}
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true) {
		GameObject o = new GameObject(name);
		o.transform.SetParent(parent?.transform, false);
		o.SetActive(active);
		return o;
	}

	static GameObject Label(string name, GameObject parent) {
		GameObject o = Make(name, parent);
		o.AddComponent<Text>();
		return o;
	}

	static GameObject Sign() {
		GameObject o = Make("paneltutorial", null, false);
		o.AddComponent<tutorialbordje>();
		Label("Text", o);
		return o;
	}

	static GameObject Ball() {
		GameObject o = Make("bal");
		o.AddComponent<ball>();
		// A radius of 1.5 means two balls touch when their centres are less than 3 apart in x and
		// y.
		o.AddComponent<Collider2D>().radius = 1.5f;
		// Once out of the scene, the ball serves only as a template for Instantiate.
		Engine.Prefab(o);
		return o;
	}
}
