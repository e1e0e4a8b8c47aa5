/*
 * Reloads the current scene, then shows a Heyzap interstitial ad.
 */
using Heyzap;
using UnityEngine;

public class restartscript : MonoBehaviour
{
	public void restart ()
	{
		Application.LoadLevel (Application.loadedLevel);
		HZInterstitialAd.Show ();
	}
}
