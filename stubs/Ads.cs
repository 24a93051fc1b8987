// Plain stand-ins of the Heyzap and Leadbolt ad SDKs (ad services are not rebuilt): each call prints one line
// and is recorded in Host.ads. Leadbolt raises the module events that the game listens to: a session needs a
// non-empty key, and without one every module fails.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int options) { Host.Ad("HeyzapAds.start " + publisherId); }
	public static void showMediationTestSuite() { Host.Ad("HeyzapAds.showMediationTestSuite"); }
}

public static class HZInterstitialAd
{
	public static void show(string tag) { Host.Ad("HZInterstitialAd.show " + Tag(tag)); }
	public static void fetch(string tag) { Host.Ad("HZInterstitialAd.fetch " + Tag(tag)); }

	internal static string Tag(string tag) => string.IsNullOrEmpty(tag) ? "default" : tag;
}

public static class HZBannerAd
{
	public const string POSITION_TOP = "top", POSITION_BOTTOM = "bottom";

	public static void show(string position) { Host.Ad("HZBannerAd.show " + position); }
	public static void hide() { Host.Ad("HZBannerAd.hide"); }
}

// A video is available once fetched, and showing it uses it up.
public static class HZVideoAd
{
	internal static readonly HashSet<string> fetched = new HashSet<string>();

	public static void fetch(string tag)
	{
		tag = HZInterstitialAd.Tag(tag);
		fetched.Add(tag);
		Host.Ad("HZVideoAd.fetch " + tag);
	}

	public static bool isAvailable(string tag) => fetched.Contains(HZInterstitialAd.Tag(tag));

	public static void show(string tag)
	{
		tag = HZInterstitialAd.Tag(tag);
		if (fetched.Remove(tag))
			Host.Ad("HZVideoAd.show " + tag);
	}
}

public static class AppTrackerAndroid
{
	internal static string session;

	public static event Action<string> onModuleLoadedEvent, onModuleClosedEvent, onModuleCachedEvent;
	public static event Action<string, string, bool> onModuleFailedEvent;

	public static void startSession(string apiKey)
	{
		session = apiKey;
		Host.Ad("AppTrackerAndroid.startSession " + apiKey);
	}

	public static void loadModule(string placement) { Load(placement, false); }
	public static void loadModuleToCache(string placement) { Load(placement, true); }

	static void Load(string placement, bool cache)
	{
		Host.Ad("AppTrackerAndroid." + (cache ? "loadModuleToCache " : "loadModule ") + placement);
		if (string.IsNullOrEmpty(session))
			onModuleFailedEvent?.Invoke(placement, "no session key", cache);
		else
			(cache ? onModuleCachedEvent : onModuleLoadedEvent)?.Invoke(placement);
	}
}
