/*
 * Checks AdsAPI by building a Level1 scene through Host, running frames and comparing Host.ads,
 * the log of calls the ad networks received, with expected call lists. Every test resets Host
 * before building, so no log or scene state carries over from another test. Host.ads is cleared
 * before each step, so only that step's calls are compared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// Sets the IDs inside the build callback, so they are in place when the first frames run. An
	/// empty leadBoltID is the case the Leadbolt failure test relies on.
	/// </summary>
	static AdsAPI Ads(string leadBoltID)
	{
		AdsAPI ads = null;
		Host.Reset();
		Host.scenes.AddRange(RaceScene.scenes);
		Host.Build("Level1", () =>
		{
			ads = new GameObject("AdsAPI").AddComponent<AdsAPI>();
			ads.heyZapID = "publisher-7";
			ads.leadBoltID = leadBoltID;
		});
		return ads;
	}

	[Fact]
	public void StartUpStartsBothNetworksAndShowsTheBannerAfterTwoSeconds()
	{
		Ads("leadbolt-key");
		// At 1.9 seconds only the start-up calls have been made. The next 0.2 seconds crosses the
		// two-second mark, where the bottom banner is shown.
		Host.Run(1.9f);
		Assert.Equal(new[] { "HeyzapAds.start publisher-7", "AppTrackerAndroid.startSession leadbolt-key", "AppTrackerAndroid.loadModuleToCache inapp" }, Host.ads);
		Host.Run(0.2f);
		Assert.Equal("HZBannerAd.show bottom", Host.ads.Last());
	}

	[Fact]
	public void EveryFourthAdIsLeadboltAndEarlyScenesShowOneOnLoad()
	{
		var ads = Ads("leadbolt-key");
		// One frame is run first so that start-up calls happen before the log is cleared and the
		// loop's comparisons begin.
		Host.Frame();
		for (int call = 1; call <= 8; call++)
		{
			Host.ads.Clear();
			ads.ShowRandomAd();
			// Calls 4 and 8 (call % 4 == 0) go to Leadbolt's loadModule and then fetch a Heyzap
			// interstitial. The other six show Heyzap and cache the next Leadbolt module.
			Assert.Equal(call % 4 == 0
				? new[] { "AppTrackerAndroid.loadModule inapp", "HZInterstitialAd.fetch default" }
				: new[] { "HZInterstitialAd.show default", "AppTrackerAndroid.loadModuleToCache inapp" }, Host.ads);
		}
		Host.ads.Clear();
		// Loading level 1 shows a banner plus an interstitial, while level 2 shows only the
		// banner.
		Application.LoadLevel(1);
		Assert.Equal(new[] { "HZBannerAd.show bottom", "HZInterstitialAd.show default", "AppTrackerAndroid.loadModuleToCache inapp" }, Host.ads);
		Host.ads.Clear();
		Application.LoadLevel(2);
		Assert.Equal(new[] { "HZBannerAd.show bottom" }, Host.ads);
	}

	[Fact]
	public void FailedLeadboltModuleFallsBackToHeyzap()
	{
		// With an empty Leadbolt key the module request is expected to fail, and that failure
		// shows a Heyzap interstitial instead.
		var ads = Ads("");
		Host.Frame();
		Host.ads.Clear();
		ads.LeadBoltShowInterstital();
		Assert.Equal(new[] { "AppTrackerAndroid.loadModule inapp", "HZInterstitialAd.show default" }, Host.ads);
		// A failed cache request shows nothing.
		Host.ads.Clear();
		ads.LeadBoldCacheInterstitial();
		Assert.Equal(new[] { "AppTrackerAndroid.loadModuleToCache inapp" }, Host.ads);

		// A destroyed AdsAPI no longer listens.
		Object.Destroy(ads.gameObject);
		Host.ads.Clear();
		AppTrackerAndroid.loadModule("inapp");
		Assert.Equal(new[] { "AppTrackerAndroid.loadModule inapp" }, Host.ads);

		// With a key set, the same call stops at loadModule and shows no Heyzap fallback.
		ads = Ads("leadbolt-key");
		Host.Frame();
		Host.ads.Clear();
		ads.LeadBoltShowInterstital();
		Assert.Equal(new[] { "AppTrackerAndroid.loadModule inapp" }, Host.ads);
	}

	[Fact]
	public void TestMenuButtonsDoWhatTheySay()
	{
		Ads("leadbolt-key").showTestMenu = true;
		Host.Frame();
		// Each entry is a tap position and the calls it should cause. The spot at (620, 280) gives
		// nothing until (220, 780) fetches a video, then shows it once, then gives nothing again.
		var presses = new (float x, float y, string[] calls)[]
		{
			(620, 280, new string[0]),
			(220, 780, new[] { "HZVideoAd.fetch default" }),
			(620, 280, new[] { "HZVideoAd.show default" }),
			(620, 280, new string[0]),
			(220, 80, new[] { "HZInterstitialAd.show default", "AppTrackerAndroid.loadModuleToCache inapp" }),
			(220, 280, new[] { "HZBannerAd.show top" }),
			(220, 480, new[] { "HZBannerAd.hide" }),
			(220, 650, new[] { "AppTrackerAndroid.loadModule inapp" }),
			(620, 80, new[] { "HeyzapAds.showMediationTestSuite" }),
			(620, 480, new[] { "HZInterstitialAd.show default" }),
			(620, 640, new[] { "HZBannerAd.show top" }),
			(620, 780, new[] { "HZBannerAd.hide" }),
		};
		foreach (var press in presses)
		{
			Host.ads.Clear();
			Host.Tap(press.x, press.y);
			Host.Frame();
			Assert.Equal(press.calls, Host.ads);
		}
	}

	[Fact]
	public void HeyZapComponentStartsTheSdkAndShowsAnInterstitial()
	{
		Host.Reset();
		Host.scenes.Add("Level1");
		// No ID is set on HeyZap, so the start call carries the component's default value.
		Host.Build("Level1", () => new GameObject("HeyZap").AddComponent<HeyZap>());
		Host.Frame();
		Assert.Equal(new[] { "HeyzapAds.start YOUR_HEYZAP_PUBLISHER_ID", "HZInterstitialAd.show default" }, Host.ads);
	}
}
