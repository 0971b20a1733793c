/*
 * Drives the player through its text commands and checks the returned screen lines, the console
 * output and the saved PlayerPrefs. Play, the base of both test classes, clears saved ints, makes
 * the store unpaid, captures Console and starts the menu in its constructor, so each test begins
 * at the menu. Its helpers run chains of commands, jump straight to a saved level through
 * HomeButton and PlayButton, pass or fail a try with fixed runs of frames, and read a ball's angle
 * and its turn in one frame. Engine time is never reset between tests, so timed checks line up
 * with Time.time through Phase. Jobs checks buttons, scenes and play; Rules checks level tables
 * and the spacing of ads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player at the menu, with empty saved settings and an unpaid store.
public class Play {
	/// <summary>
	/// Holds every console line since this test began, including Debug.Log, sound and open lines;
	/// Count searches it.
	/// </summary>
	protected StringWriter printed = new StringWriter();

	/// <summary>
	/// Output is redirected and settings are cleared before Start, so the menu's first frame is
	/// captured and sees none of an earlier test's saved values.
	/// </summary>
	public Play() {
		PlayerPrefs.DeleteAll();
		IAP.pays = false;
		Console.SetOut(printed);
		Player.Start();
	}

	/// <summary>
	/// Returns the screen after the last command, or null when none is given.
	/// </summary>
	protected static string Do(params string[] commands) {
		string screen = null;
		foreach (string c in commands) {
			screen = Player.Do(c);
		}
		return screen;
	}

	/// <summary>
	/// If the current manager has no HomeButton, that click only returns the help line, and
	/// PlayButton then goes to the same manager.
	/// </summary>
	protected static string Level(int level) {
		PlayerPrefs.SetInt("level", level);
		Do("click HomeButton");
		return Do("click PlayButton");
	}

	/// <summary>
	/// Four taps, each followed by 60 frames, and then 180 more: 364 frames in all.
	/// </summary>
	protected static string Pass() { return Do("tap", "wait 1", "tap", "wait 1", "tap", "wait 1", "tap", "wait 3"); }
	/// <summary>
	/// Two taps in consecutive frames, then 72 frames.
	/// </summary>
	protected static string Fail() { return Do("tap", "tap", "wait 1.2"); }

	protected static ball[] Balls(bool orbit) { return Engine.scene.Select(o => o.GetComponent<ball>()).Where(b => b != null && b.orbit == orbit).ToArray(); }
	protected static GameObject Find(string name) { return Engine.scene.First(o => o.name == name); }
	/// <summary>
	/// n matches split the text into n + 1 pieces, so two matches give 2.
	/// </summary>
	protected int Count(string line) { return printed.ToString().Split(line).Length - 1; }

	protected static float Angle(ball b) { return (float)(Math.Atan2(b.transform.position.y, b.transform.position.x) * 180 / Math.PI); }

	// The turn of b in one frame, in degrees; positive is anticlockwise.
	protected static float Turn(ball b) {
		float a = Angle(b);
		Do("wait 0.02");
		// Brings the difference into [-180, 180), so a step across the negative x axis is not read
		// as a near full turn: going from 179 to -179 gives (-358 + 540) % 360 - 180 = 2.
		return (Angle(b) - a + 540) % 360 - 180;
	}

	/// <summary>
	/// Waits until Time.time modulo period reaches at, so a check falls at the same point of a
	/// cycle whatever time earlier tests left on the clock. For period 4, at 1 and time 10.5: (1 -
	/// 2.5 + 4) % 4 = 2.5 seconds, ending at 13.
	/// </summary>
	protected static void Phase(float period, float at) { Do("wait " + ((at - Time.time % period + period) % period).ToString(CultureInfo.InvariantCulture)); }
}

public class Jobs : Play {
	[Fact]
	public void MenuStartOpensStoreAndAdsShowsSoundAndSpinsRing() {
		string screen = Do("wait 0.5");
		Assert.Contains("store: open", printed.ToString());
		Assert.Contains("store: products aaskiplevel aaunlockall removeads test3", printed.ToString());
		Assert.Contains("ads: publisher key", printed.ToString());
		Assert.Contains("geluidaanimage", screen);
		Assert.DoesNotContain("geluiduitimage", screen);
		ball[] ring = Balls(true);
		Assert.Equal(6, ring.Length);
		// A squared distance of 144 puts every ring ball 12 from the origin, checked to one
		// decimal place.
		Assert.All(ring, b => Assert.Equal(144, b.transform.position.x * b.transform.position.x + b.transform.position.y * b.transform.position.y, 1));
		// -64/60 degrees in one frame is 64 degrees a second, clockwise.
		Assert.Equal(-64f / 60, Turn(ring[0]), 2);
	}

	[Fact]
	public void SoundButtonFlipsTheSettingAndSilencesTheGame() {
		string screen = Do("click GeluidButton");
		Assert.Equal(0, PlayerPrefs.GetInt("geluidaanuit", 1));
		Assert.Contains("geluiduitimage", screen);
		Assert.DoesNotContain("geluidaanimage", screen);
		Do("click PlayButton", "tap", "wait 1");
		Assert.DoesNotContain("sound", printed.ToString());
		Assert.Contains("geluiduitimage", Do("click HomeButton"));
		Assert.Contains("geluidaanimage", Do("click GeluidButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("geluidaanuit", 0));
		Do("click PlayButton", "tap");
		Assert.Contains("sound touchgeluid", printed.ToString());
	}

	[Fact]
	public void ButtonsLoadScenesAndOpenStorePages() {
		Assert.StartsWith("levelselectscene", Do("click LevelSelectButton"));
		Assert.StartsWith("menuscene", Do("click HomeButton"));
		Assert.StartsWith("sportscene", Do("click PlayButton"));
		Do("click RateButton");
		Assert.StartsWith("menuscene", Do("click HomeButton"));
		Do("click MoreGamesButton");
		Assert.Equal(1, Count("open https://play.google.com/store/apps/details?id="));
		Assert.Equal(1, Count("open http://play.google.com/store/search?q="));
	}

	[Fact]
	public void RemoveAdsChangesNothingUnpaidAndStopsAdsWhenPaid() {
		Assert.Contains("removeadsButton", Do("click RemoveAdsButton"));
		Do("click PlayButton", "click RemoveAdsButton");
		Assert.False(PlayerPrefs.HasKey("removeads"));
		IAP.pays = true;
		Do("click RemoveAdsButton");
		Assert.Equal(1, PlayerPrefs.GetInt("removeads", 0));
		PlayerPrefs.DeleteAll();
		Assert.DoesNotContain("removeadsButton", Do("click HomeButton", "click RemoveAdsButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("removeads", 0));
		Assert.Equal(1, Count("ads: cache"));
		Do("click PlayButton", "wait 31");
		string screen = Pass();
		Assert.Equal(1, Count("ads: cache"));
		Assert.Equal(0, Count("ads: show"));
		Assert.EndsWith("panelsucces", screen);
	}

	[Fact]
	public void GridOpensLevelsUpToTheSavedOne() {
		// With no saved progress only level 1 is open: one entry plus 71 locked make 72.
		Assert.EndsWith("unlockbutton scrollpanel | grid 1, locked 71", Do("click LevelSelectButton"));
		PlayerPrefs.SetInt("levelunlocked", 9999);
		string screen = Do("click LevelSelectButton");
		Assert.EndsWith("scrollpanel | grid " + string.Join(" ", Enumerable.Range(1, 72)) + ", locked 0", screen);
		Assert.DoesNotContain("unlockbutton", screen);
		Assert.Equal("72", Find("scrollpanel").transform.FindChild("72").FindChild("Text").GetComponent<Text>().text);
	}

	[Fact]
	public void PlayableButtonStartsItsLevelAndLockedDoesNothing() {
		PlayerPrefs.SetInt("levelunlocked", 2);
		Do("click LevelSelectButton");
		// Level 5 is above the unlocked 2, so the click does nothing and the scene stays.
		Assert.StartsWith("levelselectscene", Do("level 5"));
		Assert.Contains("levellabel \"Level: 2\"", Do("level 2"));
		Assert.Equal(2, PlayerPrefs.GetInt("level", 0));
	}

	[Fact]
	public void UnlockAllOpensTheGridOnlyWhenPaid() {
		PlayerPrefs.SetInt("levelunlocked", 5);
		Do("click LevelSelectButton");
		Assert.EndsWith("unlockbutton scrollpanel | grid 1 2 3 4 5, locked 67", Do("click UnlockAll"));
		Assert.Equal(5, PlayerPrefs.GetInt("levelunlocked", 0));
		IAP.pays = true;
		// Once paid, the unlock button is gone from the screen and all 72 entries are open.
		Assert.EndsWith("camera (0,0,-10) balls: 0 orbit 0 wait | Main Camera scrollpanel | grid " + string.Join(" ", Enumerable.Range(1, 72)) + ", locked 0", Do("click UnlockAll"));
		Assert.Equal(9999, PlayerPrefs.GetInt("levelunlocked", 0));
	}

	[Fact]
	public void LevelSetUpFromTheSavedLevel() {
		string screen = Level(2);
		Assert.Contains("levellabel \"Level: 2\" balnrlabel \"4\"", screen);
		Assert.Contains("paneltutorial Text \"New! Avoid collissions\"", screen);
		Assert.Equal(3, Balls(true).Length);
		// Waiting balls stand in a column 5 apart, the first at y = -28.
		Assert.Equal(new float[] { -28, -33, -38, -43 }, Balls(false).Select(b => b.transform.position.y));
		Assert.Equal(-64f / 60, Turn(Balls(true)[0]), 2);
		Assert.DoesNotContain("paneltutorial", Do("wait 3"));
		screen = Level(3);
		Assert.DoesNotContain("paneltutorial", screen);
		Assert.Equal(64f / 60, Turn(Balls(true)[0]), 2);
	}

	[Fact]
	public void TapShootsTheFirstWaitingBallIntoTheRing() {
		Level(2);
		ball first = Balls(false)[0];
		string screen = Do("tap");
		Assert.DoesNotContain("paneltutorial", screen);
		Assert.Contains("balnrlabel \"3\"", screen);
		Assert.Contains("sound touchgeluid", printed.ToString());
		Do("wait 0.15");
		Assert.True(first.orbit);
		Assert.Equal(new float[] { -28, -33, -38 }, Balls(false).Select(b => b.transform.position.y));
		Assert.Equal(-64f / 60, Turn(first), 2);
	}

	[Fact]
	public void OrbitSpeedAlternatesFromLevel18AndDirectionFlipsFromLevel38() {
		Level(17);
		Assert.Equal(76f / 60, Turn(Balls(true)[0]), 2);
		Level(18);
		// Phase samples the two halves of a 4-second cycle; at level 38 the two halves of a
		// 10-second cycle are sampled the same way for direction.
		Phase(4, 1);
		Assert.Equal(-102f / 60, Turn(Balls(true)[0]), 2);
		Phase(4, 3);
		Assert.Equal(-64f / 60, Turn(Balls(true)[0]), 2);
		Level(38);
		Phase(10, 2);
		Assert.Equal(-64f / 60, Turn(Balls(true)[0]), 2);
		Phase(10, 7);
		Assert.Equal(64f / 60, Turn(Balls(true)[0]), 2);
	}

	[Fact]
	public void LastBallReachingTheRingPassesTheLevel() {
		Level(1);
		string screen = Pass();
		Assert.Contains("sound succesgeluid", printed.ToString());
		Assert.Contains("camera (0,-60,-10)", screen);
		Assert.Contains("panelsucces removeadsbutton1", screen);
		Assert.Contains("levellabel \"Level: 2\"", Do("click PlayButton"));
		Assert.Equal(2, PlayerPrefs.GetInt("level", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("levelunlocked", 0));
	}

	[Fact]
	public void CollisionEndsTheTryAndPlayReplaysTheLevel() {
		Level(2);
		string screen = Do("wait 0.8", "tap", "wait 0.2");
		Assert.Contains("explosion", printed.ToString());
		Assert.Contains("sound gameovergeluid", printed.ToString());
		Assert.Empty(Balls(true));
		Assert.DoesNotContain("removeadsbutton2", screen);
		screen = Do("wait 2", "tap");
		Assert.Contains("camera (0,20,-10)", screen);
		Assert.Contains("balnrlabel \"3\" afteltijdtext nuke panel removeadsbutton2", screen);
		Assert.Equal(3, Balls(false).Length);
		screen = Do("click PlayButton");
		Assert.Contains("levellabel \"Level: 2\" balnrlabel \"4\"", screen);
		Assert.Equal(3, Balls(true).Length);
		Assert.Equal(4, Balls(false).Length);
	}

	[Fact]
	public void CountdownEndsTheTryAtZeroAndStopsOnAPass() {
		Assert.Contains("afteltijdtext \"25\"", Level(62));
		Assert.Contains("afteltijdtext \"15\"", Do("wait 10"));
		// 24.4 seconds after the 10 seconds above, nothing has exploded yet; the explosion is
		// counted within the next 1.2 seconds.
		Do("wait 14.4");
		Assert.Equal(0, Count("explosion"));
		string screen = Do("wait 0.2", "wait 1");
		Assert.Equal(1, Count("explosion"));
		Assert.Contains("afteltijdtext \"0\" nuke panel removeadsbutton2", screen);
		Level(62);
		// Each round is one tap frame plus 21 frames, so 30 rounds take 660 frames (11 seconds),
		// well inside the 25.
		for (int i = 0; i < 30; i++) {
			Do("tap", "wait 0.35");
		}
		Assert.EndsWith("panelsucces removeadsbutton1", Do("wait 20"));
		Assert.Equal(1, Count("explosion"));
	}

	[Fact]
	public void SkipLevelStartsTheNextLevelOnlyWhenPaid() {
		Level(2);
		Assert.Contains("Level: 2", Do("click SkipLevel"));
		Assert.Contains("purchase error: unpaid", printed.ToString());
		IAP.pays = true;
		Assert.Contains("Level: 3", Do("click SkipLevel"));
		Assert.Equal(3, PlayerPrefs.GetInt("level", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("levelunlocked", 0));
	}

	[Fact]
	public void AdsAreCachedAndShownOnAPassOrAFailAfterTheFirst30Seconds() {
		Level(1);
		Assert.Equal(1, Count("ads: cache"));
		Pass();
		Assert.Equal(0, Count("ads: show"));
		Do("click PlayButton", "wait 25");
		Fail();
		Assert.Equal(1, Count("ads: show"));
	}

	[Fact]
	public void HomeAndPlayResumeTheSavedLevel() {
		Level(4);
		Assert.StartsWith("menuscene", Do("click HomeButton"));
		Assert.Contains("levellabel \"Level: 4\"", Do("click PlayButton"));
	}
}

public class Rules : Play {
	[Fact]
	public void LevelTablesAreReadAtTheirOffsets() {
		Level(19);
		ball b = Balls(true)[0];
		// Reads the ring count, the waiting count and the first ball's speed, speed2 and
		// rotatietijd from one level at once.
		Assert.Equal(new float[] { 6, 9, 64, 102, 3 }, new float[] { Balls(true).Length, Balls(false).Length, b.speed, b.speed2, b.rotatietijd });
		Assert.Contains("afteltijdtext \"25\"", Level(62));
		Level(72);
		Do("wait 1");
		Assert.Equal("", Find("afteltijdtext").GetComponent<Text>().text);
		// Level 73 lies past the last table entry; the checks are that no exception is printed and
		// that the ball label shows 0.
		string screen = Level(73);
		Assert.DoesNotContain("Exception", printed.ToString());
		Assert.Contains("balnrlabel \"0\"", screen);
		Assert.Contains("paneltutorial Text \"New levels coming soon! Keep updating\"", screen);
	}

	[Fact]
	public void AdsWaitFifteenSecondsAfterOneOnAFailAndNinetyAfterOneOnAPass() {
		Level(1);
		// 31 seconds puts the first fail past the first 30 seconds; the fail right after it shows
		// no ad.
		Do("wait 31");
		Fail();
		Do("click PlayButton");
		Fail();
		Assert.Equal(1, Count("ads: show"));
		Do("wait 15", "click PlayButton");
		Fail();
		Do("wait 15", "click PlayButton");
		Pass();
		// A wait of 15 seconds before the next fail and before the pass lets each show an ad:
		// three in all.
		Assert.Equal(3, Count("ads: show"));
		// After an ad on a pass, 60 seconds are not enough; 30 more reach the 90 in the test's
		// name.
		Do("click PlayButton", "wait 60", "click PlayButton");
		Fail();
		Assert.Equal(3, Count("ads: show"));
		Do("wait 30", "click PlayButton");
		Fail();
		Assert.Equal(4, Count("ads: show"));
	}
}
