// Stand-ins for the asset-store plug-ins and services the game calls: the Heyzap ad service (an ad
// only prints a line), GameAnalytics (does nothing), the curved-world shader package (its namespace
// alone) and the fracturing plug-in (plain components that the game switches on).
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void SetGdprConsent (bool consent) { }

		public static void Start (string publisherId, int options) { }
	}

	public static class HZInterstitialAd
	{
		public static void Show () => Console.WriteLine ("ad: an interstitial ad would show here");
	}
}

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void Initialize () { }
	}
}

namespace VacuumShaders.CurvedWorld { }

public class FracturedObject : MonoBehaviour { }

public class FracturedChunk : MonoBehaviour { }
