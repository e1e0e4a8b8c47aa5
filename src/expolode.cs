/*
 * Its public explosion method has an empty body, so calling it does nothing.
 */
using UnityEngine;

public class expolode : MonoBehaviour {

	public void  explosion () {
	}
}
