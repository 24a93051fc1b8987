// Small working replacement for the LeanTween library: LTRect and the move and alpha tweens that
// PlayerCar_Script starts, eased, in game time, advanced once a frame by the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeOutBack }

public class LTRect
{
	public Rect rect;
	public float alpha = 1;

	public LTRect(float x, float y, float width, float height) { rect = new Rect(x, y, width, height); }
}

public static class LeanTween
{
	internal class Tween
	{
		public LTRect target;
		public bool isAlpha;
		public Vector2 from, to;
		public float time, elapsed;
		public LeanTweenType ease;
		public Delegate onComplete;
		public object onCompleteParam;
	}

	internal static readonly List<Tween> tweens = new List<Tween>();

	public static void move(LTRect ltRect, Vector2 to, float time, object[] optional)
	{
		Start(new Tween { target = ltRect, from = new Vector2(ltRect.rect.x, ltRect.rect.y), to = to, time = time }, optional);
	}

	public static void alpha(LTRect ltRect, float to, float time, object[] optional)
	{
		Start(new Tween { target = ltRect, isAlpha = true, from = new Vector2(ltRect.alpha, 0), to = new Vector2(to, 0), time = time }, optional);
	}

	// The options come in name, value pairs.
	static void Start(Tween tween, object[] optional)
	{
		// Only ease, onComplete and onCompleteParam are read; other options, such as delay, are
		// ignored in this stub, while LeanTween honours them.
		for (int i = 0; i + 1 < optional.Length; i += 2)
		{
			switch ((string)optional[i])
			{
				case "ease": tween.ease = (LeanTweenType)optional[i + 1]; break;
				case "onComplete": tween.onComplete = (Delegate)optional[i + 1]; break;
				case "onCompleteParam": tween.onCompleteParam = optional[i + 1]; break;
			}
		}
		tweens.Add(tween);
		// A zero time applies at once.
		if (tween.time <= 0)
			Advance(tween);
	}

	internal static void Update()
	{
		foreach (var tween in tweens.ToArray())
		{
			tween.elapsed += Time.deltaTime;
			Advance(tween);
		}
	}

	static void Advance(Tween tween)
	{
		float k = tween.time <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.time);
		float e = tween.ease == LeanTweenType.easeOutQuad ? 1 - (1 - k) * (1 - k)
			: tween.ease == LeanTweenType.easeOutBack ? 1 + 2.70158f * (k - 1) * (k - 1) * (k - 1) + 1.70158f * (k - 1) * (k - 1) : k;
		float x = tween.from.x + (tween.to.x - tween.from.x) * e, y = tween.from.y + (tween.to.y - tween.from.y) * e;
		if (tween.isAlpha)
			tween.target.alpha = x;
		else
			tween.target.rect = new Rect(x, y, tween.target.rect.width, tween.target.rect.height);
		if (k >= 1)
		{
			tweens.Remove(tween);
			tween.onComplete?.DynamicInvoke(tween.onCompleteParam);
		}
	}
}
