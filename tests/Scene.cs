using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's race scene, built anew for a test, and what the tests read back from it.
static class Scene
{
	public static void Race(Action before = null)
	{
		Host.Reset();
		before?.Invoke();
		RaceScene.Build();
	}

	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static int Ads(string call) => Host.ads.Count(a => a == call);
	public static bool Drawn(string texture) => Host.drawn.Any(d => d.texture && d.texture.name == texture);

	// A tap at a fraction of the screen's width and height, and the frame that sees it.
	public static void Tap(float x, float y)
	{
		Host.Tap(x * Screen.width, y * Screen.height);
		Host.Frame();
	}
}

public class StartTests
{
	[Fact]
	public void RaceSceneStartsAndRuns()
	{
		PlayerCar_Script.start = false;
		Scene.Race();
		Host.Run(3);
		Assert.True(PlayerCar_Script.start);
		Assert.Equal("HZBannerAd.show bottom", Host.ads.Last(a => a.StartsWith("HZBannerAd")));
	}
}
