/*
 * Drives the game the way a player would, through the example host: each test gets a new instance
 * whose constructor leaves the game at a first launch. A test types the host's commands with Run,
 * then checks the returned screen text, the saved preferences and objects in the scene. Relaunch
 * stores a score and rebuilds the scene, so preferences set beforehand are read by the game while
 * it loads. Parallel runs are turned off because the console, the preferences file and the stub's
 * list of scene objects are shared by all tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from cleared preferences and the scene the example host builds.
public class GameTests
{
	/// <summary>
	/// Collects everything written to the console, such as the host's refusals and the stubs' ad
	/// and open lines; screens come back from Run instead.
	/// </summary>
	private readonly StringWriter output = new StringWriter ();
	private readonly GameObject stone;

	public GameTests ()
	{
		Console.SetOut (this.output);
		// Cleared before the scene loads, so the game finds no saved values and writes its
		// first-launch defaults.
		PlayerPrefs.DeleteAll ();
		Host.Start ();
		this.stone = GameObject.FindGameObjectWithTag ("stone");
	}

	private static string Run (params string[] lines)
	{
		foreach (string line in lines)
			Host.Run (line);
		// The added newline lets an assertion ending in "\n" match the screen's last line too.
		return Host.Screen () + "\n";
	}

	/// <summary>
	/// The score must be saved before LoadLevel, which rebuilds every object; the stone is looked
	/// up again because the constructor's stone has left the scene.
	/// </summary>
	private GameObject Relaunch (int score)
	{
		PlayerPrefs.SetInt ("score", score);
		Application.LoadLevel (0);
		return GameObject.FindGameObjectWithTag ("stone");
	}

	[Fact]
	public void FirstLaunchWritesAndShowsTheDefaults ()
	{
		string screen = Run ();
		Assert.Equal (new[] { 10000, 200, 1, 45, 30000, 1 }, new[] { "size_dollar", "meter", "level", "power", "power_start_dollar", "onetime" }.Select (PlayerPrefs.GetInt));
		Assert.Equal (1f, PlayerPrefs.GetFloat ("stonebigrate"));
		// With cleared preferences the score reads 0, below both prices, so both buy buttons are
		// off.
		foreach (string line in new[] { "level_text: LVL : 1", "level_text2: LVL : 1", "goal: 200", "power_price: $30K", "size_price: $10K", "[power] off", "[size] off", "scale 1" })
			Assert.Contains (line + "\n", screen);
	}

	[Fact]
	public void LaterLaunchKeepsWhatWasSaved ()
	{
		PlayerPrefs.SetInt ("level", 3);
		PlayerPrefs.SetInt ("meter", 600);
		PlayerPrefs.SetInt ("power", 60);
		PlayerPrefs.SetFloat ("stonebigrate", 1.5f);
		// A score of exactly 30000 meets the 30K power price, so an equal score counts as enough
		// and both buttons are on.
		this.Relaunch (30000);
		string screen = Run ();
		Assert.Equal (60, PlayerPrefs.GetInt ("power"));
		foreach (string line in new[] { "level_text: LVL : 3", "goal: 600", "[power]", "[size]", "scale 1.5" })
			Assert.Contains (line + "\n", screen);
	}

	/// <summary>
	/// Prices drop fractions: 1500000 shows as "$1M", while the balance test below shows 1530000 as
	/// "$1.5M".
	/// </summary>
	[Theory]
	[InlineData (500, 2000000000, "$500", "$2B")]
	[InlineData (1500000, 45000, "$1M", "$45K")]
	public void PricesAreAbbreviated (int power, int size, string powerText, string sizeText)
	{
		PlayerPrefs.SetInt ("power_start_dollar", power);
		PlayerPrefs.SetInt ("size_dollar", size);
		this.Relaunch (0);
		string screen = Run ();
		Assert.Contains ("power_price: " + powerText + "\n", screen);
		Assert.Contains ("size_price: " + sizeText + "\n", screen);
	}

	[Fact]
	public void BuyingPowerSpendsTheScoreAndRaisesPriceAndPower ()
	{
		this.Relaunch (100000);
		string screen = Run ("click power");
		// 100000 − 30000 leaves 70000, the power price doubles from 30000 to 60000 and power rises
		// from 45 to 50.
		Assert.Contains ("score_text: $70K\nscore_text2: $70K\n", screen);
		Assert.Contains ("[power]\npower_price: $60K\n[size]\n", screen);
		Assert.Equal (new[] { 70000, 60000, 50 }, new[] { "score", "power_start_dollar", "power" }.Select (PlayerPrefs.GetInt));
	}

	/// <summary>
	/// Power costs 30000 and size 10000 at first launch: 112345 − 30000 = 82345 shows "$82.3K", and
	/// 2000010000 − 10000 = 2000000000 shows "$2B" with no decimal.
	/// </summary>
	[Theory]
	[InlineData ("power", 112345, "$82.3K")]
	[InlineData ("size", 1540000, "$1.5M")]
	[InlineData ("power", 30500, "$500")]
	[InlineData ("size", 2000010000, "$2B")]
	public void TheBalanceKeepsOneDecimal (string button, int score, string shown)
	{
		this.Relaunch (score);
		Assert.Contains ("score_text: " + shown + "\nscore_text2: " + shown + "\n", Run ("click " + button));
	}

	[Fact]
	public void ABuyButtonTurnsOffWhenTheScoreNoLongerCoversItsPrice ()
	{
		this.Relaunch (50000);
		// After buying, 50000 − 30000 = 20000 is below the new 60000 power price but covers the
		// 10000 size price.
		string screen = Run ("click power");
		Assert.Contains ("[power] off\n", screen);
		Assert.Contains ("[size]\n", screen);
		Run ("click power");
		Assert.Contains ("power: the button is off", this.output.ToString ());
		Assert.Equal (20000, PlayerPrefs.GetInt ("score"));
	}

	[Fact]
	public void BuyingSizeGrowsTheStoneWhileTheCameraPauses ()
	{
		GameObject stone = this.Relaunch (100000);
		Behaviour camera = GameObject.Find ("camera").GetComponent<PlayerCamera> ();
		string screen = Run ("click size");
		Assert.False (camera.enabled);
		Assert.Contains ("score_text: $90K\n", screen);
		Assert.Contains ("size_price: $20K\n", screen);
		Assert.Contains ("scale 1.1\n", screen);
		Assert.Equal (1.1f, PlayerPrefs.GetFloat ("stonebigrate"));
		Assert.Equal (1.05f, stone.GetComponent<Rigidbody> ().mass);
		Run ("wait 1.1");
		Assert.True (camera.enabled);
	}

	[Fact]
	public void PlayHidesTheMenuAndRollsTheStoneToTheGoalMarker ()
	{
		string screen = Run ("click play", "wait 3");
		Assert.DoesNotContain ("[play]", screen);
		Assert.DoesNotContain ("[feedback]", screen);
		Assert.DoesNotContain ("goal:", screen);
		Vector3 goal = GameObject.Find ("meter_object").transform.position;
		Vector3 position = this.stone.transform.position;
		Assert.Equal (200f, goal.z);
		Assert.True (position.z > 10f);
		Assert.Contains ("meter: " + Vector3.Distance (position, goal) + "\n", screen);
		Assert.Equal ("meteranimation2", GameObject.Find ("meter").GetComponent<Animator> ().state);
		// The camera follows 10 behind because the host placed it at z −10 while the stone sat at
		// z 0 when PlayerCamera took its offset.
		Assert.Equal (position.z - 10f, GameObject.Find ("camera").transform.position.z, 3);
	}

	[Fact]
	public void TheButtonsSteerTheStoneUntilReleased ()
	{
		Rigidbody body = this.stone.GetComponent<Rigidbody> ();
		Run ("click play", "press left", "wait 0.5");
		Assert.True (this.stone.transform.position.x < 0f);
		float pushed = body.velocity.x;
		Run ("release left", "wait 0.5");
		Assert.True (body.velocity.x > pushed);
	}

	[Fact]
	public void ReachingTheGoalShattersTheStoneAndShowsTheWinPanel ()
	{
		string screen = Run ("click play", "wait 20");
		Assert.Contains ("[next]", screen);
		Assert.DoesNotContain ("[retry]", screen);
		// Splitting at "ad:" and skipping the first piece counts the ads shown, which must be
		// exactly one.
		Assert.Single (this.output.ToString ().Split ("ad:").Skip (1));
		Assert.Equal (400, PlayerPrefs.GetInt ("meter"));
		Assert.Equal (2, PlayerPrefs.GetInt ("level"));
		Assert.True (this.stone.transform.parent.GetComponent<FracturedObject> ().enabled);
		// Index 0 expects false and 1 to 20 true: every chunk but chunk0 is switched on.
		Assert.Equal (Enumerable.Range (0, 21).Select (i => i > 0), Enumerable.Range (0, 21).Select (i => this.stone.transform.GetChild (i).GetComponent<FracturedChunk> ().enabled));
	}

	[Fact]
	public void TouchingTheEndShowsTheScoreAndTheLosePanel ()
	{
		GameObject stone = this.Relaunch (777);
		// Three seconds of pushing right carry the stone's x into the 5-to-7 band where it touches
		// the host's end wall.
		string screen = Run ("click play", "press right", "wait 3", "release right");
		Assert.Contains ("score earned: $777\n[retry]\n", screen);
		Assert.True (stone.transform.parent.GetComponent<FracturedObject> ().enabled);
		Assert.True (stone.GetComponent<Rigidbody> ().isKinematic);
	}

	[Fact]
	public void TheTrackSegmentIsClonedFurtherOn ()
	{
		Run ("wait 0.1");
		// Exactly one active spawner remains, at z 124, which is 94 past the one the host placed
		// at z 30.
		Assert.Equal (new[] { 124f }, UnityEngine.Object.FindObjectsOfType<judge_env_spawner> ().Select (s => s.transform.position.z));
	}

	[Fact]
	public void TheStoneSmashesTheHouse ()
	{
		GameObject house = GameObject.Find ("house");
		Run ("click play", "wait 8");
		Assert.False (house.activeInHierarchy);
		Assert.True (house.transform.parent.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ThePiecesShowOnApproach ()
	{
		// Index 2 is pieces in Build's child order; GameObject.Find can't reach it while it is
		// inactive.
		GameObject pieces = GameObject.Find ("segment").transform.GetChild (2).gameObject;
		Assert.False (pieces.activeSelf);
		Run ("click play", "wait 5");
		Assert.True (pieces.activeSelf);
	}

	[Fact]
	public void TheCatcherDestroysChunksAndNothingElse ()
	{
		GameObject chunk = this.stone.transform.GetChild (1).gameObject;
		chunk.GetComponent<MeshCollider> ().enabled = true;
		// The stub moves children with their parent, so chunk1, now with its collider on, lands on
		// the catcher as well.
		this.stone.transform.position = GameObject.Find ("catcher").transform.position;
		Run ("wait 0.1");
		Assert.False (chunk.activeInHierarchy);
		Assert.True (this.stone.activeInHierarchy);
	}

	[Fact]
	public void TheVibrateButtonToggles ()
	{
		Run ("click vibrate");
		Assert.True (forwardmove.vibrate);
		Assert.Equal (1, PlayerPrefs.GetInt ("off_vib"));
		Run ("click vibrate");
		Assert.False (forwardmove.vibrate);
		Assert.Equal (2, PlayerPrefs.GetInt ("off_vib"));
	}

	[Fact]
	public void NextLoadsTheSceneAgainAtTheNewLevel ()
	{
		Run ("click play", "wait 20");
		// Output so far is set aside so the ad check below covers only what the next click prints.
		int before = this.output.ToString ().Length;
		string screen = Run ("click next");
		foreach (string line in new[] { "[play]\n", "level_text: LVL : 2\n", "goal: 400\n", "stone at (0.0, 0.0, 0.0)" })
			Assert.Contains (line, screen);
		Assert.Contains ("ad:", this.output.ToString ().Substring (before));
	}

	[Fact]
	public void FeedbackOpensTheStorePage ()
	{
		Run ("click feedback");
		Assert.Contains ("open https://play.google.com/store/apps/details?id=com.example.app", this.output.ToString ());
	}
}
