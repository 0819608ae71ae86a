// Stand-in for the Spine runtime (Spine, Spine.Unity), a skeletal-animation renderer: nothing is drawn.
// A skeleton takes a skin and a colour and shows nothing. AnimationState plays named animations on tracks: each animation lasts
// AnimationState.Duration (1 s) of time scaled by SkeletonAnimation.timeScale and AnimationState.TimeScale,
// advanced by SkeletonAnimation's Update; a non-looping one then fires Complete once and holds its end, a
// looping one fires Complete at the end of each cycle. SkeletonAnimation.AnimationName plays the animation
// that the scene sets on track 0 (with loop), as the renderer's inspector does; a copy (Instantiate) starts
// it when it wakes.
// Keyed events: only those that the game's giant mode (KataPlayer) waits for to go on, fired at a fraction of
// the animation: the hands open and close while eating ("R_Eat_Start"/"R_Eat_End" in R_Eat_Layer1,
// "L_Eat_Start"/"L_Eat_End" in L_Eat_Layer1) and the building is hit while shaking ("Building_Shake" in
// Shake_Layer1). No other animation fires events.
// src/Spine holds the runtime's enums and interfaces that the game's files name.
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
		public Event(EventData data) { Data = data; }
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
		internal string animation;
		internal bool loop, done;
		internal float time;

		public override string ToString() { return animation; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
		public event TrackEntryDelegate Complete;
		public event TrackEntryEventDelegate Event;
		public float TimeScale { get; set; } = 1;

		internal const float Duration = 1;
		static readonly Dictionary<string, (float at, string name)[]> events = new Dictionary<string, (float, string)[]>
		{
			{ "R_Eat_Layer1", new[] { (0.3f, "R_Eat_Start"), (0.7f, "R_Eat_End") } },
			{ "L_Eat_Layer1", new[] { (0.3f, "L_Eat_Start"), (0.7f, "L_Eat_End") } },
			{ "Shake_Layer1", new[] { (0.5f, "Building_Shake") } },
		};
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return tracks[trackIndex] = new TrackEntry { trackIndex = trackIndex, animation = animationName, loop = loop };
		}

		public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null; }
		public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

		// Plays the tracks on; the handlers may set or clear tracks meanwhile.
		internal void Update(float delta)
		{
			foreach (TrackEntry entry in tracks.Values.OrderBy(e => e.trackIndex).ToList())
			{
				if (entry.done || GetCurrent(entry.trackIndex) != entry) continue;
				float from = entry.time;
				entry.time += delta * TimeScale;
				if (events.TryGetValue(entry.animation, out var keyed))
					foreach (var (at, name) in keyed)
						if (from < at * Duration && entry.time >= at * Duration) Event?.Invoke(entry, new Event(new EventData(name)));
				if (entry.time < Duration) continue;
				if (entry.loop) entry.time -= Duration;
				else entry.done = true;
				Complete?.Invoke(entry);
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject { }
	public class MeshGenerator { }

	public class SkeletonRenderer : MonoBehaviour
	{
		[System.NonSerialized]
		public Skeleton skeleton = new Skeleton();
		public Skeleton Skeleton { get { return skeleton; } }
	}

	[StandIn]
	public class SkeletonAnimation : SkeletonRenderer
	{
		[System.NonSerialized]
		public AnimationState state = new AnimationState();
		public float timeScale = 1;
		public bool loop;
		string animationName;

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
