// The start: does the engine's part for the scripts in src/. It builds the two scenes from code,
// runs the frames and delivers typed commands, one a line (see README.md).
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main() {
		Begin();
		Console.WriteLine(State());
		// The loop ends at end of input or once a script has called Application.Quit, which only
		// sets Engine.quit.
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Console.WriteLine(Command(line));
	}

	/// <summary>Loads the first scene, "Intro", and runs its first frame.</summary>
	public static void Begin() {
		// Load calls build, so the hook must be set first; the Frame after Load runs the intro's
		// Start methods.
		Engine.build = Build;
		// Cleared because an escape in the intro leaves it set, and Begin may run again in the
		// same process.
		Engine.quit = false;
		Engine.Load("Intro");
		Engine.Frame();
	}

	/// <summary>Carries out one command and returns the state line, or why nothing happened.</summary>
	public static string Command(string line) {
		// Splitting at the first space only keeps names with spaces whole: "click Main Camera"
		// gives "click" and "Main Camera"; a bare word leaves name null.
		string[] words = line.Trim().Split(' ', 2);
		string name = words.Length > 1 ? words[1] : null;
		if (words[0] == "wait") {
			// Seconds become whole frames of Engine.step: "wait 3.02" gives 151 frames and "wait
			// 0.5" gives 25; wait with no number fails in float.Parse.
			for (int i = (int)Math.Round(float.Parse(name) / Engine.step); i > 0; i--) Engine.Frame();
			return State();
		}
		// Find only sees objects whose whole parent chain is active, so the buttons under a hidden
		// panel count as missing.
		GameObject target = name == null ? null : GameObject.Find(name);
		if (name != null && target == null) return "no active object named " + name;
		switch (words[0]) {
			// A bare click puts mouse button 0 down for one frame, for scripts that poll
			// Input.GetMouseButtonDown.
			case "click" when target == null: Engine.Frame(0); break;
			// A named click calls OnMouseDown on that object's scripts, then runs a frame so a
			// scene load it asked for takes effect at that frame's end.
			case "click": target.SendMessage("OnMouseDown"); Engine.Frame(); break;
			case "escape": Engine.Frame(KeyCode.Escape); break;
			// Touch always pairs the rider with the target; Contact picks trigger or collision
			// messages from the target's collider.
			case "touch": Engine.Contact(GameObject.Find("snowboarder"), target); Engine.Frame(); break;
			default: return "commands: wait S, click, click NAME, escape, touch NAME";
		}
		return State();
	}

	/// <summary>
	/// Every reading is found by object name at the time of the call; the intro has no rider and
	/// gets the short form.
	/// </summary>
	public static string State() {
		string scene = Application.loadedLevelName, ad = $"ad {(EasyGoogleMobileAds.GetInterstitialManager().prepared != null ? "prepared" : "none")}, shown {EasyGoogleMobileAds.GetInterstitialManager().shown}";
		GameObject rider = GameObject.Find("snowboarder"), panel = GameObject.Find("deadpanel");
		if (rider == null) return $"{scene} | {ad} | frame rate {Application.targetFrameRate}";
		AudioSource riderAudio = rider.GetComponent<AudioSource>();
		// The dead field is "no" while the panel is hidden; once shown, it reads the Now and Best
		// texts, which Find can reach only then.
		return $"{scene} | rider {rider.transform.position.x:0.00},{rider.transform.position.y:0.00} | camera {GameObject.Find("Main Camera").transform.position.x:0.00}"
			+ $" | offset {GameObject.Find("background").GetComponent<Renderer>().material.mainTextureOffset.x:0.00} | coins {GameObject.Find("coinscore").GetComponent<TextMesh>().text}"
			+ $" | jump {rider.GetComponent<Animator>().GetBool("jump")} | flip {GameObject.Find("fullflipguy") != null} | force {rider.GetComponent<Rigidbody2D>().force.y}"
			+ $" | clip {(riderAudio.isPlaying ? riderAudio.clip.name : "none")} | music {GameObject.Find("Main Camera").GetComponent<AudioSource>().isPlaying}"
			+ $" | dead {(panel == null ? "no" : GameObject.Find("Now").GetComponent<TextMesh>().text + ", " + GameObject.Find("Best").GetComponent<TextMesh>().text)}"
			+ $" | terrain {Engine.roots.Count(g => g.name.StartsWith("terrain"))}, coin patterns {Engine.roots.Count(g => g.name.StartsWith("coinpattern"))} | {ad} | frame rate {Application.targetFrameRate}";
	}

	/// <summary>
	/// Every object gets a Collider2D, so touch works on any of them.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool trigger = false) {
		GameObject g = new GameObject(name, parent) { tag = tag };
		g.transform.localPosition = new Vector3(x, y, 0);
		g.AddComponent<Collider2D>().isTrigger = trigger;
		return g;
	}

	static GameObject Text(GameObject g, string text) {
		g.AddComponent<TextMesh>().text = text;
		return g;
	}

	/// <summary>Builds the named scene as the engine would load it, Inspector values included.</summary>
	static void Build(string scene) {
		// Any scene name other than "Intro" builds the ride, so whatever name a script loads ends
		// up here.
		if (scene == "Intro") {
			Make("intro").AddComponent<startintro>();
			Text(Make("start"), "Start").AddComponent<starbtn>();
			return;
		}
		// Prefabs sit under an inactive holder, so only their clones take part.
		GameObject prefabs = Make("prefabs");
		// The terrain and coin pattern objects themselves stay active; Clone copies that flag, so
		// their copies, made as new roots, take part at once.
		prefabs.SetActive(false);
		GameObject[] terrain = new GameObject[6], coins = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			terrain[i] = Make("terrain" + i, prefabs, tag: "ground");
			Make("changeline", terrain[i], 20, 0, "changeline", true);
			Make("stone", terrain[i], 12, 1, "stone");
			coins[i] = Make("coinpattern" + i, prefabs);
			// Pattern i gets i % 3 + 1 coins two units apart: pattern 4 gets coins at x 0 and 2.
			for (int j = 0; j <= i % 3; j++) {
				GameObject c = Make("coin", coins[i], 2 * j, 1, trigger: true);
				c.AddComponent<SpriteRenderer>();
				c.AddComponent<AudioSource>();
				c.AddComponent<coin>().coinsound = new AudioClip("coin");
			}
		}
		GameObject rider = Make("snowboarder", tag: "snowboarder");
		rider.AddComponent<AudioSource>();
		rider.AddComponent<Animator>();
		rider.AddComponent<Rigidbody2D>();
		foreach (string part in new[] { "head", "head/snowball", "body", "body/rightarm", "body/leftarm", "upperlegs", "leftleg", "rightleg", "snowboard" })
			Make(part.Split('/').Last(), part.Contains('/') ? GameObject.Find("snowboarder/" + part.Split('/')[0]) : rider).AddComponent<SpriteRenderer>();
		GameObject flip = Make("fullflipguy", rider);
		flip.AddComponent<SpriteRenderer>();
		flip.SetActive(false);
		Make("ground", null, 0, -1, "ground");
		Make("deadline", null, 0, -40, "deadline");
		Make("firstgen", null, 2, 0);
		GameObject camera = Make("Main Camera", null, 6, 1);
		camera.AddComponent<camerascript>().snowman = rider;
		AudioSource music = camera.AddComponent<AudioSource>();
		music.clip = new AudioClip("music");
		music.Play();
		GameObject background = Make("background");
		background.AddComponent<Renderer>();
		background.AddComponent<background>().offset = 0.1f;
		groundgenerator ground = Make("groundgenerator", null, 60, 0).AddComponent<groundgenerator>();
		(ground.terrainpatterns, ground.min, ground.max) = (terrain, 2, 4);
		coingenerator coin = Make("coingenerator", null, 40, 3).AddComponent<coingenerator>();
		(coin.coinpatterns, coin.min, coin.max) = (coins, 1, 3);
		GameObject panel = Make("deadpanel");
		snowman s = rider.AddComponent<snowman>();
		(s.snowmover, s.jumpsound, s.gameover, s.fullflipguy, s.terrainpatterns, s.deadpanel) = (Make("snowmover", null, 100000, 0).transform, new AudioClip("jump"), new AudioClip("gameover"), flip, terrain, panel);
		(s.collectedcoins, s.bestcollectedcoins, s.coinstext) = (Text(Make("Now", panel), ""), Text(Make("Best", panel), ""), Text(Make("coinscore"), "0"));
		Text(Make("menu", panel), "Menu").AddComponent<menubtn>();
		Text(Make("retry", panel), "Retry").AddComponent<retrybtn>();
		// Hidden only after its children are made; while hidden, Find misses the panel and all its
		// children.
		panel.SetActive(false);
	}
}
