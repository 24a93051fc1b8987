using UnityEngine;
using System;

[Serializable]
public class HeyZap:MonoBehaviour
{
	void Start ()
	{
		// Starts the ad SDK before any interstitial can be shown, so this call must come first.
		HeyzapAds.start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.show (String.Empty);       
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
