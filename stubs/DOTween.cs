// Stand-in for DOTween (DG.Tweening): the tweens these scripts start, moved each frame on the
// engine's game time; a tween whose target is destroyed stops.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Only OutQuad and Linear exist here, unlike DOTween's full range of eases; a Tweener not
	/// given SetEase uses OutQuad, which is DOTween's default too.
	/// </summary>
	public enum Ease { OutQuad, Linear }

	public class Tweener
	{
		Ease ease;
		Action complete;

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tweener OnComplete(Action action)
		{
			complete = action;
			return this;
		}

		internal static Tweener Start(Component target, float from, float to, float duration, Action<float> set)
		{
			Tweener tween = new Tweener();
			float elapsed = 0;
			Host.tweens.Add(deltaTime =>
			{
				if (!target)
				{
					return false;
				}
				elapsed += deltaTime;
				float k = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
				if (tween.ease == Ease.OutQuad)
				{
					k = k * (2 - k);
				}
				set(from + (to - from) * k);
				if (elapsed < duration)
				{
					return true;
				}
				if (tween.complete != null)
				{
					tween.complete();
				}
				return false;
			});
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Tweener.Start(target, target.localPosition.y, endValue, duration, v => target.localPosition.y = v);
		}

		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
		{
			return Tweener.Start(target, target.localPosition.z, endValue, duration, v => target.localPosition.z = v);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return Tweener.Start(target, target.fillAmount, endValue, duration, v => target.fillAmount = v);
		}

		public static Tweener DOFade(this Text target, float endValue, float duration)
		{
			return Tweener.Start(target, target.color.a, endValue, duration, v => target.color.a = v);
		}
	}
}
