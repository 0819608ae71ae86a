// Stand-in for the Spine runtime (Spine, Spine.Unity), a skeletal-animation renderer: nothing is drawn.
// A skeleton takes a skin and a colour and shows nothing. Its animations come from its skeleton data, which the
// scene sets as in Unity (SkeletonRenderer.skeletonDataAsset, an asset made with SkeletonDataAsset.InitializeWithData
// from a SkeletonData whose Animations each have a Duration in seconds and their keyed events, each Event at its Time;
// Spine keeps those in the animation's event timeline).
// AnimationState plays the animations on tracks in time scaled by SkeletonAnimation.timeScale and
// AnimationState.TimeScale, advanced by SkeletonAnimation's Update: each keyed event fires once play passes its
// time; at the animation's Duration a non-looping one fires Complete once and holds its end, a looping one fires
// Complete and starts its next cycle. As Spine's SetAnimation does, setting an animation that the skeleton data
// lacks (or on a skeleton without data) throws ArgumentException ("Animation not found: name"), which the frame
// loop logs as Unity does.
// SkeletonAnimation.AnimationName plays the animation that the scene sets on track 0 (with loop), as the renderer's
// inspector does; a copy (Instantiate) starts it when it wakes.
// src/Spine holds the runtime's enums and interfaces that the game's files name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
	public class EventData
	{
		public string Name { get; private set; }
		public EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data { get; private set; }
		public float Time { get; private set; }
		public Event(float time, EventData data) { Time = time; Data = data; }
	}

	// An animation of the skeleton data: its name, its length and its keyed events.
	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; private set; }
		internal readonly Event[] events;

		public Animation(string name, float duration, params Event[] events)
		{
			Name = name;
			Duration = duration;
			this.events = events;
		}
	}

	public class SkeletonData
	{
		public List<Animation> Animations { get; } = new List<Animation>();
	}

	public class AtlasPage { }

	public class Skeleton
	{
		public void SetSkin(string skinName) { }
		public void SetSlotsToSetupPose() { }
		public void SetColor(Color color) { }
	}

	public class TrackEntry
	{
		public int trackIndex;
		internal Animation animation;
		internal bool loop, done;
		internal float time, last = -1; // the play time now and at the last update (-1: none yet)

		public override string ToString() { return animation.Name; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
		public event TrackEntryDelegate Complete;
		public event TrackEntryEventDelegate Event;
		public float TimeScale { get; set; } = 1;

		readonly Spine.Unity.SkeletonRenderer renderer;
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		internal AnimationState(Spine.Unity.SkeletonRenderer renderer) { this.renderer = renderer; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = renderer.skeletonDataAsset?.skeletonData?.Animations.FirstOrDefault(a => a.Name == animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
			return tracks[trackIndex] = new TrackEntry { trackIndex = trackIndex, animation = animation, loop = loop };
		}

		public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null; }
		public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

		// Plays the tracks on; the handlers may set or clear tracks meanwhile.
		internal void Update(float delta)
		{
			foreach (TrackEntry entry in tracks.Values.OrderBy(e => e.trackIndex).ToList())
			{
				if (entry.done || GetCurrent(entry.trackIndex) != entry) continue;
				float end = entry.animation.Duration;
				entry.time += delta * TimeScale;
				foreach (Event e in entry.animation.events)
					if (e.Time > entry.last && e.Time <= Math.Min(entry.time, end) && GetCurrent(entry.trackIndex) == entry) Event?.Invoke(entry, e);
				entry.last = entry.time;
				if (entry.time < end) continue;
				if (entry.loop)
				{
					entry.time -= end;
					entry.last = -1;
				}
				else entry.done = true;
				Complete?.Invoke(entry);
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		internal SkeletonData skeletonData;
		public void InitializeWithData(SkeletonData sd) { skeletonData = sd; }
	}

	public class MeshGenerator { }

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		[System.NonSerialized]
		public Skeleton skeleton = new Skeleton();
		public Skeleton Skeleton { get { return skeleton; } }
	}

	[StandIn]
	public class SkeletonAnimation : SkeletonRenderer
	{
		[System.NonSerialized]
		public AnimationState state;
		public float timeScale = 1;
		public bool loop;
		string animationName;

		public SkeletonAnimation() { state = new AnimationState(this); }

		public string AnimationName
		{
			get { return animationName; }
			set
			{
				animationName = value;
				state.SetAnimation(0, value, loop);
			}
		}

		// A copy (Instantiate) starts the animation that its original was set to.
		void Awake() { if (animationName != null && state.GetCurrent(0) == null) state.SetAnimation(0, animationName, loop); }
		void Update() { state.Update(Time.deltaTime * timeScale); }
	}
}
