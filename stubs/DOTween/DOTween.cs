// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core): the members that src calls.
// Tweens advance every frame on the engine's frame loop: a DontDestroyOnLoad object "[DOTween]", made on
// first use, steps them in its Update by Time.deltaTime, or by Time.unscaledDeltaTime after SetUpdate(true)
// (DOVirtual.DelayedCall runs unscaled unless told otherwise). A tween waits its delay, fires OnStart, then
// sets its value each frame (out-quad, DOTween's default ease) and fires OnUpdate; at its end it fires
// OnStepComplete and OnComplete and is killed. A Sequence plays the tweens appended to it back to back.
// Kill(true) ends a tween at once with its callbacks; Kill may be called from the tween's own callbacks.
// Engine.Reset drops every tween.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate void DOSetter<T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal float delay;
		internal bool unscaled, started, complete, killed;
		internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;

		// Runs the tween for the given time; returns the time left over after its end.
		internal float Step(float time)
		{
			float wait = Math.Min(delay, time);
			delay -= wait;
			time -= wait;
			if (delay > 0) return 0;
			if (!started)
			{
				started = true;
				Begin();
				onStart?.Invoke();
				if (killed) return 0;
			}
			float left = Play(time);
			if (killed) return 0;
			onUpdate?.Invoke();
			if (!killed && left >= 0) End(false);
			return Math.Max(left, 0);
		}

		internal virtual void Begin() { }
		// Plays the tween on for the given time; returns the time past its end, or -1 before it.
		internal abstract float Play(float time);
		// Sets the tween to its end at once.
		internal abstract void Finish();

		internal void End(bool skip)
		{
			if (skip) Finish();
			complete = killed = true;
			onStepComplete?.Invoke();
			onComplete?.Invoke();
		}
	}

	public class Tweener : Tween
	{
		readonly Action begin;
		readonly Action<float> set;
		readonly float duration;
		float played;

		internal Tweener(Action begin, Action<float> set, float duration)
		{
			this.begin = begin;
			this.set = set;
			this.duration = duration;
		}

		internal override void Begin() { begin?.Invoke(); }

		internal override float Play(float time)
		{
			played += time;
			float t = duration <= 0 ? 1 : Math.Min(played / duration, 1);
			set?.Invoke(t * (2 - t));
			return played >= duration ? played - duration : -1;
		}

		internal override void Finish()
		{
			if (!started) Begin();
			set?.Invoke(1);
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<Tween> steps = new List<Tween>();
		int current;

		internal override float Play(float time)
		{
			for (; current < steps.Count; current++)
			{
				time = steps[current].Step(time);
				if (killed || !steps[current].complete) return -1;
			}
			return time;
		}

		internal override void Finish()
		{
			foreach (Tween step in steps.Skip(current)) if (!step.killed) step.End(true);
			current = steps.Count;
		}
	}

	// The running tweens and the object whose Update steps them.
	static class Tweens
	{
		internal static readonly List<Tween> running = new List<Tween>();
		static Runner runner;

		static Tweens() { Engine.Resetting += running.Clear; }

		internal static T Add<T>(T tween) where T : Tween
		{
			if (!runner)
			{
				var g = new GameObject("[DOTween]");
				GameObject.DontDestroyOnLoad(g);
				runner = g.AddComponent<Runner>();
			}
			running.Add(tween);
			return tween;
		}

		internal class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tween t in running.ToList())
				{
					if (t.killed) continue;
					try { t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
					catch (Exception e)
					{
						Debug.LogError(e);
						t.killed = true;
					}
				}
				running.RemoveAll(t => t.killed);
			}
		}
	}

	public static class DOTween
	{
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Tweens.Add(new Tweener(null, t => setter(startValue + (endValue - startValue) * t), duration));
		}

		public static Sequence Sequence() { return Tweens.Add(new Sequence()); }
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return Tweens.Add(new Tweener(null, null, delay) { unscaled = ignoreTimeScale, onStepComplete = callback });
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return Tweens.Add(new Tweener(() => start = target.localScale, t => target.localScale = start + (endValue - start) * t, duration));
		}
	}

	public static class TweenExtensions
	{
		public static bool IsComplete(this Tween t) { return t.complete; }

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t.killed) return;
			if (complete) t.End(true);
			t.killed = true;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Append(this Sequence s, Tween t)
		{
			Tweens.running.Remove(t);
			s.steps.Add(t);
			return s;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
	}
}
