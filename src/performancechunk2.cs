/*
 * When the "stone"-tagged object enters this trigger, activates the third child of its
 * grandparent.
 */
using UnityEngine;

public class performancechunk2 : MonoBehaviour
{
	private void Start ()
	{
	}

	private void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "stone") {
			base.gameObject.transform.parent.gameObject.transform.parent.GetChild (2).gameObject.SetActive (true);
		}
	}
}
