/*
 * Endless track builder: when the "stone"-tagged player comes within 70 units, it clones this
 * object's parent 94 units further along z and destroys itself. The clone carries a fresh copy of
 * this object, so the track keeps extending.
 */
using System;
using UnityEngine;

public class judge_env_spawner : MonoBehaviour
{
	private float dis;
	private GameObject player;
	private GameObject env;
	private float envposz;
	private bool once;

	private void Start ()
	{
		this.player = GameObject.FindGameObjectWithTag ("stone");
		this.env = base.gameObject.transform.parent.gameObject;
	}

	private void Update ()
	{
		if (!this.once) {
			this.dis = Vector3.Distance (base.transform.position, this.player.transform.position);
		}
		if (this.dis <= 70f && !this.once) {
			this.envposz = this.env.transform.position.z;
			UnityEngine.Object.Instantiate<GameObject> (this.env, new Vector3 (this.env.transform.position.x, this.env.transform.position.y, this.envposz + 94f), Quaternion.identity);
			UnityEngine.Object.Destroy (base.gameObject);
			this.once = true;
		}
	}
}
