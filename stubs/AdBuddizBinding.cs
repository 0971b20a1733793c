// Stand-in for the ad service's plug-in: it shows no ad, and each call prints one line.
using UnityEngine;

public static class AdBuddizBinding {
	public static void SetAndroidPublisherKey(string key) { Debug.Log("ads: publisher key " + key); }
	public static void CacheAds() { Debug.Log("ads: cache"); }
	public static void ShowAd() { Debug.Log("ads: show"); }
}
