// The example host: it does the engine's part that Unity's scene file and player would. It builds the
// scene, reads one typed command a line (click NAME, press NAME, release NAME, wait SECONDS) and
// prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Each typed line runs and is followed by a fresh screen; the loop ends when ReadLine gives
	/// null at the end of input.
	/// </summary>
	public static void Main ()
	{
		Start ();
		Console.WriteLine (Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
			Console.WriteLine (Screen ());
		}
	}

	public static void Start ()
	{
		// The builder must be in place before LoadLevel calls it, and it ignores the index, so
		// every reload, such as the one the next button triggers, rebuilds this same scene.
		Application.levelBuilder = level => Build ();
		Application.LoadLevel (0);
	}

	public static void Run (string line)
	{
		// Splitting into at most two parts keeps spaces inside a name; a bare "wait" leaves the
		// name "", which fails to parse and is reported as not known.
		string[] words = line.Trim ().Split (' ', 2);
		string name = words.Length > 1 ? words[1] : "";
		GameObject g = GameObject.Find (name);
		if (words[0] == "click") {
			// Searching active Buttons rather than using g finds the button even if another active
			// object of that name comes first; a null onClick makes the click do nothing.
			Button b = UnityEngine.Object.FindObjectsOfType<Button> ().FirstOrDefault (x => x.name == name);
			if (b == null || !b.interactable)
				Console.WriteLine (name + ": the button is off or not here");
			else
				b.onClick?.Invoke ();
		} else if (words[0] == "press" && g != null) {
			g.GetComponent<IPointerDownHandler> ()?.OnPointerDown (new PointerEventData ());
		} else if (words[0] == "release" && g != null) {
			g.GetComponent<IPointerUpHandler> ()?.OnPointerUp (new PointerEventData ());
		} else if (words[0] == "wait" && float.TryParse (name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			// Sixty steps per second of waiting: "wait 0.5" runs 30 steps of 1/60 s, "wait 0.01"
			// (0.6 of a step) still runs one, and zero or less runs none.
			for (int i = 0; i < seconds * 60f; i++)
				Engine.Step (1f / 60f);
		} else {
			Console.WriteLine ("not known: " + line);
		}
	}

	public static string Screen ()
	{
		// Only Text and Button components of active objects are listed, in the order the objects
		// were made; a button that is not interactable gets " off".
		var lines = UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ()
			.Select (c => c is Text t ? t.name + ": " + t.text : c is Button b ? "[" + b.name + "]" + (b.interactable ? "" : " off") : null)
			.Where (l => l != null).ToList ();
		// Needs an active object tagged "stone"; the scale shown is localScale.x alone, in
		// invariant culture, so it reads "1.1" in any locale.
		Transform stone = GameObject.FindGameObjectWithTag ("stone").transform;
		lines.Add ("stone at " + stone.position + ", scale " + stone.localScale.x.ToString (CultureInfo.InvariantCulture));
		return string.Join ("\n", lines);
	}

	/// <summary>
	/// The stub's SetParent keeps the world position just set, so x, y and z are world coordinates:
	/// a child made at z 40 under a parent at z 30 stays at 40.
	/// </summary>
	private static GameObject Make (string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		var g = new GameObject (name);
		g.transform.position = new Vector3 (x, y, z);
		g.transform.SetParent (parent);
		return g;
	}

	private static Text MakeText (string name, Transform parent = null)
	{
		return Make (name, parent).AddComponent<Text> ();
	}

	private static Button MakeButton (string name, Action click, Transform parent = null)
	{
		var b = Make (name, parent).AddComponent<Button> ();
		b.onClick = click;
		return b;
	}

	private static GameObject Box (GameObject g, float x, float y, float z, bool trigger)
	{
		var c = g.AddComponent<MeshCollider> ();
		c.size = new Vector3 (x, y, z);
		c.isTrigger = trigger;
		return g;
	}

	// What the Unity scene file would hold.
	private static void Build ()
	{
		GameObject stonebase = Make ("stonebase");
		stonebase.AddComponent<FracturedObject> ().enabled = false;
		GameObject stone = Make ("stone", stonebase.transform);
		stone.tag = "stone";
		Rigidbody body = stone.AddComponent<Rigidbody> ();
		body.drag = 0.5f;
		body.isKinematic = true;
		stone.AddComponent<MeshCollider> ();
		stone.AddComponent<MeshRenderer> ();
		forwardmove move = stone.AddComponent<forwardmove> ();
		move.enabled = false;
		// Chunks 0 to 20 are made in order as the stone's children, so GetChild(i) is chunk i;
		// being under the stone's Rigidbody, their colliders never touch the stone's own.
		for (int i = 0; i <= 20; i++) {
			GameObject chunk = Make ("chunk" + i, stone.transform);
			chunk.tag = "chunks";
			chunk.AddComponent<MeshCollider> ().enabled = false;
			chunk.AddComponent<FracturedChunk> ().enabled = false;
		}
		GameObject camera = Make ("camera", null, 0f, 5f, -10f);
		camera.AddComponent<PlayerCamera> ();

		GameObject menu = Make ("menu");
		play_script menuscript = menu.AddComponent<play_script> ();
		MakeButton ("play", menuscript.play, menu.transform);
		MakeButton ("vibrate", move.vibrater, menu.transform);
		menuscript.player = stone;
		menuscript.camerascript = camera;
		menuscript.level_text = MakeText ("level_text", menu.transform);
		menuscript.powerbtn = MakeButton ("power", menuscript.power_dollar);
		menuscript.powerbtn.gameObject.AddComponent<Animator> ();
		menuscript.power_start_dollar_text = MakeText ("power_price");
		menuscript.sizebtn = MakeButton ("size", menuscript.size_start_dollar);
		menuscript.sizebtn.gameObject.AddComponent<Animator> ();
		menuscript.size_text_dollar = MakeText ("size_price");
		menuscript.feedback = MakeButton ("feedback", null);
		// The feedback script sits on the button's own object, so the button is made with no
		// action and wired once the script exists.
		menuscript.feedback.onClick = menuscript.feedback.gameObject.AddComponent<feedbackscript> ().feedback;
		menuscript.meterdummy = Make ("meterdummy");
		menuscript.meter_dummy = MakeText ("goal", menuscript.meterdummy.transform);
		menuscript.score_text = MakeText ("score_text");
		menuscript.score_text2 = MakeText ("score_text2");
		menuscript.level_text2 = MakeText ("level_text2");
		move.meter_dis = MakeText ("meter");
		move.meteranim = move.meter_dis.gameObject.AddComponent<Animator> ();
		MakeButton ("left", null).gameObject.AddComponent<movement_left_right> ();
		MakeButton ("right", null).gameObject.AddComponent<movement_left_right> ();
		restartscript restarter = menu.AddComponent<restartscript> ();
		move.winpanel = Make ("winpanel");
		MakeButton ("next", restarter.restart, move.winpanel.transform);
		move.winpanel.SetActive (false);
		move.losepanel = Make ("losepanel");
		move.score_earned = MakeText ("score earned", move.losepanel.transform);
		MakeButton ("retry", restarter.restart, move.losepanel.transform);
		move.losepanel.SetActive (false);

		// A track segment ahead of the stone, a catcher behind it and an "end" wall beside the track.
		GameObject segment = Make ("segment", null, 0f, 0f, 30f);
		Make ("spawner", segment.transform, 0f, 0f, 30f).AddComponent<judge_env_spawner> ();
		GameObject approach = Make ("approach", segment.transform, 0f, 0f, 40f);
		Box (Make ("trigger", approach.transform, 0f, 0f, 40f), 20f, 4f, 1f, true).AddComponent<performancechunk2> ();
		// Kept inactive and as the segment's third child: Find skips inactive objects, so the test
		// reaches it by GetChild(2).
		Make ("pieces", segment.transform, 0f, 0f, 50f).SetActive (false);
		GameObject house = Make ("house", segment.transform, 0f, 0f, 60f);
		Box (Make ("door", house.transform, 0f, 0f, 60f), 20f, 4f, 1f, true).AddComponent<destroy_env> ();
		// No track collider has a Rigidbody among its parents, so the stub's Contacts pairs them
		// only with colliders under the stone, never with each other.
		Box (Make ("catcher", null, 0f, 0f, -10f), 20f, 4f, 1f, false).AddComponent<destroy_from_back> ();
		// The wall spans x 5.5 to 6.5 and z 0 to 1000; against the stone's default 1-unit collider
		// it touches once the stone's x lies between 5 and 7.
		Box (Make ("end", null, 6f, 0f, 500f), 1f, 4f, 1000f, false).tag = "end";
	}
}
