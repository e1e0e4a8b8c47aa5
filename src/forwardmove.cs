/*
 * Drives the player forward with physics and ends each run in one of two ways. On enable it takes
 * its push strength from the "power" pref and spawns a "meter_object" goal marker ahead of the
 * player, offset by the "meter" pref along z. Each frame Update pushes the body. Once the player
 * gets close to the marker, it shatters the player, raises "meter" and "level" and opens the win
 * panel. Touching an object tagged "end" instead shatters it and opens the lose panel. Both paths
 * run test, then a delayed panel method that shows an interstitial ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

public class forwardmove : MonoBehaviour
{
	private Rigidbody m_Rigidbody;
	public GameObject losepanel;
	public GameObject winpanel;
	public float moveSpeed;

	private float dis;
	private GameObject object_attain;
	public Text meter_dis;
	private bool once;
	private bool goal_reached;
	public Animator meteranim;
	public Text score_earned;
	public static bool vibrate;
	public float turnSpeed = 2f;

	private void OnEnable ()
	{
		// For example, a "power" of 45 gives moveSpeed 45; play_script raises it by 5 per
		// purchase.
		this.moveSpeed = PlayerPrefs.GetInt ("power");
		this.goal_reached = false;
		this.m_Rigidbody = base.GetComponent<Rigidbody> ();
		this.object_attain = UnityEngine.Object.Instantiate (Resources.Load ("meter_object"), base.gameObject.transform.position, Quaternion.identity) as GameObject;
		this.object_attain.transform.position = base.gameObject.transform.position;
		Vector3 position = this.object_attain.transform.position;
		position.z += PlayerPrefs.GetInt ("meter");
		this.object_attain.transform.position = position;
		// Starts the meter animation loop: playanim, then animoff 2 s later, then playanim 4.5 s
		// after that, repeating every 6.5 s until once is set.
		base.Invoke ("playanim", 0.1f);
	}

	private void playanim ()
	{
		if (!this.once) {
			this.meteranim.Play ("meteranimation");
			base.Invoke ("animoff", 2f);
		}
	}

	private void animoff ()
	{
		if (!this.once) {
			this.meteranim.Play ("meteranimation2");
			base.Invoke ("playanim", 4.5f);
		}
	}

	public void vibrater ()
	{
		// GetInt returns 0 for an unset key, so the first call takes the else branch and turns
		// vibration on.
		if (PlayerPrefs.GetInt ("off_vib") == 1) {
			forwardmove.vibrate = false;
			PlayerPrefs.SetInt ("off_vib", 2);
		} else {
			PlayerPrefs.SetInt ("off_vib", 1);
			forwardmove.vibrate = true;
		}
	}

	private void Update ()
	{
		// After the goal is hit, dis is left at 0 and no longer recomputed, so the block below
		// cannot fire again.
		if (!this.goal_reached) {
			this.dis = Vector3.Distance (base.transform.position, this.object_attain.transform.position);
		}
		this.meter_dis.text = this.dis.ToString ();
		// The goal fires for distances from 1 up to but not including 3 units, e.g. 2.4 triggers
		// and 3.0 does not.
		if (this.dis >= 1f && this.dis < 3f) {
			this.dis = 0f;
			UnityEngine.Object.Destroy (this.object_attain);
			base.gameObject.transform.parent.gameObject.GetComponent<FracturedObject> ().enabled = true;
			// Expects at least 21 children; child 0 is skipped and children 1 to 20 get their
			// collider and chunk enabled.
			for (int i = 1; i <= 20; i++) {
				base.gameObject.transform.GetChild (i).GetComponent<MeshCollider> ().enabled = true;
				base.gameObject.transform.GetChild (i).GetComponent<FracturedChunk> ().enabled = true;
			}
			base.Invoke ("test", 0.1f);
			PlayerPrefs.SetInt ("meter", PlayerPrefs.GetInt ("meter") + 200);
			PlayerPrefs.SetInt ("level", PlayerPrefs.GetInt ("level") + 1);
			base.Invoke ("wait2", 1.5f);
			this.goal_reached = true;
		}
		// Side force is 14 times the button value (-14, 0 or 14) against a fixed forward 10, both
		// scaled by moveSpeed and frame time.
		Vector3 force = new Vector3 (movement_left_right.Horizontalvalue * 14f, 0f, 10f);
		this.m_Rigidbody.AddForce (force * this.moveSpeed * Time.deltaTime);
	}

	private void OnCollisionEnter (Collision col)
	{
		if (col.gameObject.tag == "end") {
			this.score_earned.text = "$" + PlayerPrefs.GetInt ("score").ToString ();
			this.once = true;
			base.gameObject.transform.parent.gameObject.GetComponent<FracturedObject> ().enabled = true;
			for (int i = 1; i <= 20; i++) {
				base.gameObject.transform.GetChild (i).GetComponent<MeshCollider> ().enabled = true;
				base.gameObject.transform.GetChild (i).GetComponent<FracturedChunk> ().enabled = true;
			}
			base.Invoke ("test", 0.1f);
		}
	}

	private void test ()
	{
		base.gameObject.GetComponent<MeshRenderer> ().enabled = false;
		base.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		base.gameObject.GetComponent<MeshCollider> ().enabled = false;
		// Only the "end" collision sets once, so the lose panel opens only on that path; the goal
		// path opens the win panel from Update.
		if (this.once) {
			base.Invoke ("wait", 1.5f);
		}
	}

	private void wait ()
	{
		Heyzap.HZInterstitialAd.Show ();
		this.losepanel.SetActive (true);
	}

	private void wait2 ()
	{
		Heyzap.HZInterstitialAd.Show ();
		this.winpanel.SetActive (true);
	}
}
