/*
 * Calling feedback opens a fixed store listing address through Application.OpenURL.
 */
using UnityEngine;

public class feedbackscript : MonoBehaviour {
	public void  feedback() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
	}
}
