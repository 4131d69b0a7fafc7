/*
 * Tests drive the game through Program.Begin and Program.Command, the same entry points as the
 * console, and then check objects, PlayerPrefs and the ad manager. Engine, Input, PlayerPrefs and
 * the ad manager are static, so parallel runs are turned off. Each test rebuilds its scene through
 * Begin or Ride, but stored values, ad counts and the frame clock carry over, which is why tests
 * set or read them first. Where a generator chooses at random, a test repeats up to a bound until
 * each offset group has appeared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, through the example program's scenes and commands.
public class GameTests {
	static GameObject Find(string name) => GameObject.Find(name);
	static GameObject Rider => Find("snowboarder");
	static InterstitialManager Ads => EasyGoogleMobileAds.GetInterstitialManager();
	static IEnumerable<GameObject> Pieces => Engine.roots.Where(g => g.name.StartsWith("terrain"));
	/// <summary>
	/// Reads the digit after "terrain": "terrain4(Clone)" gives 4; this holds for the single-digit
	/// patterns 0 to 5.
	/// </summary>
	static int Pattern(GameObject piece) => piece.name[7] - '0';

	/// <summary>The ride as the player reaches it: the start button, then its first frame.</summary>
	static void Ride() {
		Program.Begin();
		Program.Command("click start");
		Program.Command("wait 0.02");
	}

	static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.001f);

	/// <summary>The piece stands at from + the offset of its pattern, which patterns n and n+3 share.</summary>
	static void Placed(GameObject piece, Vector3 from, (float x, float y)[] offsets, HashSet<int> seen) {
		// Pattern % 3 picks the offset: pattern 4 uses offsets[1], as pattern 1 does.
		seen.Add(Pattern(piece) % 3);
		Near(from.x + offsets[Pattern(piece) % 3].x, piece.transform.position.x);
		Near(from.y + offsets[Pattern(piece) % 3].y, piece.transform.position.y);
	}

	[Fact]
	public void IntroSetsFrameRateAndEscapeQuits() {
		// Zeroed first because the field keeps its value across tests.
		Application.targetFrameRate = 0;
		Program.Begin();
		Assert.Equal(60, Application.targetFrameRate);
		Program.Command("escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void StartButtonLoadsTheRide() {
		Program.Begin();
		Program.Command("click start");
		Assert.Equal("Untitled", Application.loadedLevelName);
	}

	[Fact]
	public void RideBeginsWithAdCountAndFirstPieceByPattern() {
		var offsets = new[] { (0f, -4f), (0f, 14f), (-1f, 26f) };
		var seen = new HashSet<int>();
		// Each run rebuilds the ride with a new random first piece, up to 60 runs, until all three
		// offset groups are seen.
		for (int run = 0; run < 60 && seen.Count < 3; run++) {
			// Both are set so the checks below show that this run prepared an ad and zeroed the
			// coin count.
			Ads.prepared = null;
			PlayerPrefs.SetInt("coincount", 5);
			Ride();
			Assert.NotNull(Ads.prepared);
			Assert.Equal(0, PlayerPrefs.GetInt("coincount"));
			Placed(Pieces.Single(), Find("firstgen").transform.position, offsets, seen);
		}
		Assert.Equal(3, seen.Count);
	}

	[Fact]
	public void RiderMovesTowardSnowmoverNeverPastItAndNotWhenDead() {
		Ride();
		float x = Rider.transform.position.x;
		Program.Command("wait 0.02");
		// One 0.02 s frame moves the rider 0.14, that is 7 units a second.
		Near(x + 0.14f, Rider.transform.position.x);
		Transform mover = Rider.GetComponent<snowman>().snowmover;
		// With the mover only 0.05 ahead, the rider must end exactly on it and not pass it.
		mover.position = new Vector3(Rider.transform.position.x + 0.05f, 0, 0);
		Program.Command("wait 0.1");
		Near(mover.position.x, Rider.transform.position.x);
		mover.position = new Vector3(1000, 0, 0);
		Program.Command("touch stone");
		x = Rider.transform.position.x;
		Program.Command("wait 0.1");
		Assert.Equal(x, Rider.transform.position.x);
	}

	[Fact]
	public void CameraFollowsRiderX() {
		Ride();
		Program.Command("wait 1");
		Vector3 camera = Find("Main Camera").transform.position;
		Near(Rider.transform.position.x + 6, camera.x);
		Assert.Equal(1, camera.y);
	}

	[Fact]
	public void BackgroundScrollsWithTime() {
		Ride();
		Program.Command("wait 0.5");
		// Frames are never reset, so Time.time carries over from earlier tests; the check reads it
		// instead of assuming a value.
		Near(Time.time * 0.1f % 1, Find("background").GetComponent<Renderer>().material.mainTextureOffset.x);
	}

	[Fact]
	public void JumpAtMostTwiceUntilGroundWithFlipOnTheSecond() {
		Ride();
		Program.Command("click");
		Assert.Equal("jump", Rider.GetComponent<AudioSource>().clip.name);
		Assert.True(Rider.GetComponent<AudioSource>().isPlaying);
		Assert.True(Rider.GetComponent<Animator>().GetBool("jump"));
		// The stub's Rigidbody2D only sums forces, so each jump shows as another 1000.
		Assert.Equal(1000, Rider.GetComponent<Rigidbody2D>().force.y);
		Assert.Null(Find("fullflipguy"));
		Program.Command("click");
		Assert.NotNull(Find("fullflipguy"));
		Assert.False(Find("snowboarder/head").GetComponent<SpriteRenderer>().enabled);
		// A third click in the air adds nothing: the sum stays at two jumps.
		Program.Command("click");
		Assert.Equal(2000, Rider.GetComponent<Rigidbody2D>().force.y);
		Program.Command("wait 0.5");
		Assert.Null(Find("fullflipguy"));
		Rider.SendMessage("Update"); // a frame's Update with no flip coroutine due
		Assert.Null(Find("fullflipguy"));
		Assert.True(Find("snowboarder/body/leftarm").GetComponent<SpriteRenderer>().enabled);
		Program.Command("touch ground");
		Assert.False(Rider.GetComponent<Animator>().GetBool("jump"));
		Program.Command("click");
		Program.Command("click");
		// Landing during a second jump's flip hides the flip and shows the parts again.
		Program.Command("touch ground");
		Assert.Null(Find("fullflipguy"));
		Assert.True(Find("snowboarder/snowboard").GetComponent<SpriteRenderer>().enabled);
		Program.Command("click");
		// 5000 is the 2000 from before, two jumps after the first landing and one after the
		// second.
		Assert.Equal(5000, Rider.GetComponent<Rigidbody2D>().force.y);
	}

	[Fact]
	public void ChangelineSpawnsNextPieceAheadByPattern() {
		var offsets = new[] { (35f, -5f), (35f, 14f), (32f, 26f) };
		var seen = new HashSet<int>();
		Ride();
		for (int i = 0; i < 60 && seen.Count < 3; i++) {
			// Find returns the changeline of the earliest piece among the roots, so every touch
			// measures from the first piece's line.
			Vector3 line = Find("changeline").transform.position;
			Program.Command("touch changeline");
			Placed(Pieces.Last(), line, offsets, seen);
		}
		Assert.Equal(3, seen.Count);
	}

	[Fact]
	public void GroundGeneratorSpawnsPiecesAtItsPositionShiftedByPattern() {
		Ride();
		Vector3 at = Find("groundgenerator").transform.position;
		Program.Command("wait 100");
		// Only pieces at the generator's x count, which leaves out the first piece from firstgen.
		var spawned = Pieces.Where(p => p.transform.position.x == at.x).ToList();
		Assert.True(spawned.Count >= 25);
		foreach (GameObject piece in spawned) {
			float dy = piece.transform.position.y - at.y;
			bool lower = Pattern(piece) == 2 || Pattern(piece) == 4;
			// Patterns 2 and 4 sit 3 to 5 below the generator, the others within 2 of it.
			Assert.InRange(dy, lower ? -5 : -2, lower ? -3 : 2);
		}
		Assert.Contains(spawned, p => Pattern(p) == 2 || Pattern(p) == 4);
	}

	[Fact]
	public void CoinGeneratorSpawnsPatternsAtItsPosition() {
		Ride();
		// 3.02 s is 151 frames, by which the coin generator has spawned at least one pattern.
		Program.Command("wait 3.02");
		var spawned = Engine.roots.Where(g => g.name.StartsWith("coinpattern")).ToList();
		Assert.NotEmpty(spawned);
		Assert.All(spawned, p => Assert.Equal(Find("coingenerator").transform.position, p.transform.position));
	}

	[Fact]
	public void OnlyTheSnowboarderPicksUpACoin() {
		Ride();
		Program.Command("wait 3.02");
		GameObject coin = Find("coin");
		// The ground's collider as the other party must leave the coin untouched.
		coin.SendMessage("OnTriggerEnter2D", Find("ground").GetComponent<Collider2D>());
		Assert.Equal(0, PlayerPrefs.GetInt("coincount"));
		Assert.True(coin.GetComponent<SpriteRenderer>().enabled);
		Program.Command("touch coin");
		Assert.Equal(1, PlayerPrefs.GetInt("coincount"));
		Assert.Equal("1", Find("coinscore").GetComponent<TextMesh>().text);
		Assert.Equal("coin", coin.GetComponent<AudioSource>().clip.name);
		Assert.True(coin.GetComponent<AudioSource>().isPlaying);
		Assert.False(coin.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void CrashShowsPanelStopsMusicAndShowsAdLater() {
		Ride();
		int shown = Ads.shown;
		// Raised so the check shows the crash sets pitch back to 1.
		Rider.GetComponent<AudioSource>().pitch = 2;
		Program.Command("touch stone");
		Assert.Equal("Now: 0", Find("Now").GetComponent<TextMesh>().text);
		Assert.Equal("Best: " + PlayerPrefs.GetInt("best"), Find("Best").GetComponent<TextMesh>().text);
		Assert.False(Find("Main Camera").GetComponent<AudioSource>().isPlaying);
		AudioSource audio = Rider.GetComponent<AudioSource>();
		Assert.Equal(("gameover", 1f, true), (audio.clip.name, audio.pitch, audio.isPlaying));
		// The ad is not yet shown 0.5 s after the crash, but it is by 0.6 s.
		Program.Command("wait 0.5");
		Assert.Equal(shown, Ads.shown);
		Program.Command("wait 0.1");
		Assert.Equal(shown + 1, Ads.shown);
	}

	[Fact]
	public void BestIsStoredOnlyWhenBeaten() {
		// A run with no coins does not beat 99; after the reset to 0 below, one coin beats it and
		// is stored.
		PlayerPrefs.SetInt("best", 99);
		Ride();
		Program.Command("touch deadline");
		Assert.Equal("Best: 99", Find("Best").GetComponent<TextMesh>().text);
		PlayerPrefs.SetInt("best", 0);
		Ride();
		Program.Command("wait 3.02");
		Program.Command("touch coin");
		Program.Command("touch deadline");
		Assert.Equal(("Now: 1", "Best: 1"), (Find("Now").GetComponent<TextMesh>().text, Find("Best").GetComponent<TextMesh>().text));
		Assert.Equal(1, PlayerPrefs.GetInt("best"));
	}

	[Fact]
	public void RetryStartsANewRunAndMenuGoesToIntro() {
		Ride();
		Program.Command("wait 3.02");
		Program.Command("touch coin");
		Program.Command("touch stone");
		int best = PlayerPrefs.GetInt("best");
		Program.Command("click retry");
		// Retry's load happens at its frame's end; one more frame starts the new run.
		Program.Command("wait 0.02");
		Assert.Equal("Untitled", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("coincount"));
		Assert.Null(Find("deadpanel"));
		Assert.Equal(best, PlayerPrefs.GetInt("best"));
		Program.Command("touch stone");
		Program.Command("click menu");
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeDuringTheRideGoesBackToIntro() {
		Ride();
		// In the ride, escape goes back to the intro instead of quitting.
		Program.Command("escape");
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.False(Engine.quit);
	}
}
