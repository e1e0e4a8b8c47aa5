/*
 * Runs the pre-game menu: starts analytics and ads, seeds first-launch progress, shows level,
 * meter, upgrade prices and player size, and starts a run. Two upgrades spend the saved score:
 * power adds push strength, and size grows the player's scale and mass, each raising its own
 * price. Progress lives in PlayerPrefs keys shared with forwardmove ("power", "meter", "level").
 * Each purchase writes its new values straight back, and labels and button states are refreshed
 * from them.
 */
using UnityEngine;
using UnityEngine.UI;

using GameAnalyticsSDK;
using Heyzap;

public class play_script : MonoBehaviour
{
	public GameObject player;
	public GameObject camerascript;
	public GameObject meterdummy;
	/// <summary>
	/// size_start is the size upgrade price, power_start the push strength and power_start_dollar
	/// the power upgrade price; all are loaded in OnEnable and kept in step with their prefs on
	/// purchase.
	/// </summary>
	private int size_start;
	private int power_start;
	private int power_start_dollar;
	public Text size_text_dollar;
	public Text power_start_dollar_text;
	public Text meter_dummy;
	private int total_dollars;
	public Button sizebtn;
	public Button powerbtn;
	public Button feedback;
	public Text score_text;
	public Text score_text2;
	public Text level_text;
	public Text level_text2;
	private float stone_scale;

	private void OnEnable ()
	{
		GameAnalytics.Initialize ();
		HeyzapAds.SetGdprConsent (true);
		HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 0);
		// GetInt returns 0 for an unset key, so this seeding runs on first launch only and the
		// flag then holds it off: size price 10000, meter 200, level 1, power 45, power price
		// 30000, scale 1.
		if (PlayerPrefs.GetInt ("onetime") == 0) {
			PlayerPrefs.SetInt ("size_dollar", 10000);
			PlayerPrefs.SetInt ("meter", 200);
			PlayerPrefs.SetInt ("level", 1);
			PlayerPrefs.SetInt ("power", 45);
			PlayerPrefs.SetInt ("power_start_dollar", 30000);
			this.stone_scale = 1f;
			PlayerPrefs.SetFloat ("stonebigrate", this.stone_scale);
			PlayerPrefs.SetInt ("onetime", 1);
		}
		this.level_text.text = "LVL : " + PlayerPrefs.GetInt ("level").ToString ();
		this.level_text2.text = "LVL : " + PlayerPrefs.GetInt ("level").ToString ();
		this.meter_dummy.text = PlayerPrefs.GetInt ("meter").ToString ();
		this.power_start = PlayerPrefs.GetInt ("power");
		this.power_start_dollar = PlayerPrefs.GetInt ("power_start_dollar");
		this.stone_scale = PlayerPrefs.GetFloat ("stonebigrate");
		this.player.transform.localScale = new Vector3 (this.stone_scale, this.stone_scale, this.stone_scale);
		this.total_dollars = PlayerPrefs.GetInt ("score");
		this.size_start = PlayerPrefs.GetInt ("size_dollar");
		// Prices use integer division, so they truncate: 45000 shows "$45K" and 1500000 shows
		// "$1M"; below 1000 the raw number shows.
		if (this.power_start_dollar >= 1000 && this.power_start_dollar < 1000000) {
			this.power_start_dollar_text.text = "$" + (this.power_start_dollar / 1000).ToString () + "K";
		} else if (this.power_start_dollar >= 1000000 && this.power_start_dollar < 1000000000) {
			this.power_start_dollar_text.text = "$" + (this.power_start_dollar / 1000000).ToString () + "M";
		} else if (this.power_start_dollar >= 1000000000) {
			this.power_start_dollar_text.text = "$" + (this.power_start_dollar / 1000000000).ToString () + "B";
		} else {
			this.power_start_dollar_text.text = "$" + this.power_start_dollar.ToString ();
		}
		if (this.size_start >= 1000 && this.size_start < 1000000) {
			this.size_text_dollar.text = "$" + (this.size_start / 1000).ToString () + "K";
		} else if (this.size_start >= 1000000 && this.size_start < 1000000000) {
			this.size_text_dollar.text = "$" + (this.size_start / 1000000).ToString () + "M";
		} else if (this.size_start >= 1000000000) {
			this.size_text_dollar.text = "$" + (this.size_start / 1000000000).ToString () + "B";
		} else {
			this.size_text_dollar.text = "$" + this.size_start.ToString ();
		}
		// An upgrade button is usable only when the saved score covers its price.
		if (this.total_dollars >= this.size_start) {
			this.sizebtn.interactable = true;
		} else {
			this.sizebtn.interactable = false;
		}
		if (this.total_dollars >= this.power_start_dollar) {
			this.powerbtn.interactable = true;
		} else {
			this.powerbtn.interactable = false;
		}
	}

	public void play ()
	{
		// Enabling forwardmove runs its OnEnable, which reads "power" and "meter" and spawns the
		// goal marker, so power bought before this takes effect on this run.
		this.feedback.gameObject.SetActive (false);
		this.meterdummy.SetActive (false);
		this.player.GetComponent<Rigidbody> ().isKinematic = false;
		this.player.GetComponent<forwardmove> ().enabled = true;
		// Deactivating this menu object does not stop the rest of this call; the button animations
		// below still play.
		base.gameObject.SetActive (false);
		this.sizebtn.gameObject.GetComponent<Animator> ().Play ("down_animation");
		this.powerbtn.gameObject.GetComponent<Animator> ().Play ("down_animation");
	}

	public void power_dollar ()
	{
		// The price is re-read from prefs and subtracted from the cached total, which is saved
		// straight back as the score.
		this.power_start_dollar = PlayerPrefs.GetInt ("power_start_dollar");
		this.total_dollars -= this.power_start_dollar;
		PlayerPrefs.SetInt ("score", this.total_dollars);
		if (this.total_dollars >= 1000 && this.total_dollars < 1000000) {
			// Score labels divide as double and print one optional decimal: 45600 gives "$45.6K",
			// 2000000 gives "$2M".
			this.score_text.text = "$" + (this.total_dollars / 1000.0).ToString ("0.#") + "K";
			this.score_text2.text = "$" + (this.total_dollars / 1000.0).ToString ("0.#") + "K";
		} else if (this.total_dollars >= 1000000 && this.total_dollars < 1000000000) {
			this.score_text.text = "$" + (this.total_dollars / 1000000.0).ToString ("0.#") + "M";
			this.score_text2.text = "$" + (this.total_dollars / 1000000.0).ToString ("0.#") + "M";
		} else if (this.total_dollars >= 1000000000) {
			this.score_text.text = "$" + (this.total_dollars / 1000000000.0).ToString ("0.#") + "B";
			this.score_text2.text = "$" + (this.total_dollars / 1000000000.0).ToString ("0.#") + "B";
		} else {
			this.score_text.text = "$" + this.total_dollars.ToString ();
			this.score_text2.text = "$" + this.total_dollars.ToString ();
		}
		// Each purchase raises the price by 30000 and power by 5: 30000 then 60000 then 90000, and
		// 45 then 50 then 55.
		this.power_start_dollar += 30000;
		PlayerPrefs.SetInt ("power_start_dollar", this.power_start_dollar);
		if (this.total_dollars >= this.power_start_dollar) {
			this.powerbtn.interactable = true;
		} else {
			this.powerbtn.interactable = false;
		}
		if (this.power_start_dollar >= 1000 && this.power_start_dollar < 1000000) {
			this.power_start_dollar_text.text = "$" + (this.power_start_dollar / 1000).ToString () + "K";
		} else if (this.power_start_dollar >= 1000000 && this.power_start_dollar < 1000000000) {
			this.power_start_dollar_text.text = "$" + (this.power_start_dollar / 1000000).ToString () + "M";
		} else if (this.power_start_dollar >= 1000000000) {
			this.power_start_dollar_text.text = "$" + (this.power_start_dollar / 1000000000).ToString () + "B";
		} else {
			this.power_start_dollar_text.text = "$" + this.power_start_dollar.ToString ();
		}
		this.power_start += 5;
		PlayerPrefs.SetInt ("power", this.power_start);
		// Re-checks both buttons against the saved score, since spending also changes whether the
		// size upgrade is affordable.
		this.recheck_buttons ();
	}

	public void size_start_dollar ()
	{
		// The camera script is paused while the player grows and re-enabled by later one second
		// on.
		this.camerascript.GetComponent<PlayerCamera> ().enabled = false;
		base.Invoke ("later", 1f);
		this.size_start = PlayerPrefs.GetInt ("size_dollar");
		this.total_dollars -= this.size_start;
		PlayerPrefs.SetInt ("score", this.total_dollars);
		// Mass is not stored in prefs, so this 0.05 gain lasts only until the scene reloads,
		// unlike the saved scale.
		this.player.GetComponent<Rigidbody> ().mass += 0.05f;
		if (this.total_dollars >= 1000 && this.total_dollars < 1000000) {
			this.score_text.text = "$" + (this.total_dollars / 1000.0).ToString ("0.#") + "K";
			this.score_text2.text = "$" + (this.total_dollars / 1000.0).ToString ("0.#") + "K";
		} else if (this.total_dollars >= 1000000 && this.total_dollars < 1000000000) {
			this.score_text.text = "$" + (this.total_dollars / 1000000.0).ToString ("0.#") + "M";
			this.score_text2.text = "$" + (this.total_dollars / 1000000.0).ToString ("0.#") + "M";
		} else if (this.total_dollars >= 1000000000) {
			this.score_text.text = "$" + (this.total_dollars / 1000000000.0).ToString ("0.#") + "B";
			this.score_text2.text = "$" + (this.total_dollars / 1000000000.0).ToString ("0.#") + "B";
		} else {
			this.score_text.text = "$" + this.total_dollars.ToString ();
			this.score_text2.text = "$" + this.total_dollars.ToString ();
		}
		// Size price steps by 10000: 10000, 20000, 30000; the scale below steps by 0.1, e.g. 1.0
		// to 1.1.
		this.size_start += 10000;
		PlayerPrefs.SetInt ("size_dollar", this.size_start);
		if (this.total_dollars >= this.size_start) {
			this.sizebtn.interactable = true;
		} else {
			this.sizebtn.interactable = false;
		}
		if (this.size_start >= 1000 && this.size_start < 1000000) {
			// "D" on an int prints the same digits as plain ToString, so this matches the OnEnable
			// format.
			this.size_text_dollar.text = "$" + (this.size_start / 1000).ToString ("D") + "K";
		} else if (this.size_start >= 1000000 && this.size_start < 1000000000) {
			this.size_text_dollar.text = "$" + (this.size_start / 1000000).ToString ("D") + "M";
		} else if (this.size_start >= 1000000000) {
			this.size_text_dollar.text = "$" + (this.size_start / 1000000000).ToString ("D") + "B";
		} else {
			this.size_text_dollar.text = "$" + this.size_start.ToString ();
		}
		this.stone_scale += 0.1f;
		PlayerPrefs.SetFloat ("stonebigrate", this.stone_scale);
		this.player.transform.localScale = new Vector3 (this.stone_scale, this.stone_scale, this.stone_scale);
		this.recheck_buttons ();
	}

	private void later ()
	{
		this.camerascript.GetComponent<PlayerCamera> ().enabled = true;
	}

	/// <summary>
	/// Reads the score from prefs rather than total_dollars; both hold the same value right after a
	/// purchase.
	/// </summary>
	private void recheck_buttons ()
	{
		if (PlayerPrefs.GetInt ("score") >= this.size_start) {
			this.sizebtn.interactable = true;
		} else {
			this.sizebtn.interactable = false;
		}
		if (PlayerPrefs.GetInt ("score") >= this.power_start_dollar) {
			this.powerbtn.interactable = true;
		} else {
			this.powerbtn.interactable = false;
		}
	}
}
