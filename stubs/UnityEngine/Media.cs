// Stand-in for the Unity engine (UnityEngine, UnityEngine.Video, UnityEngine.EventSystems, UnityEngine.UI):
// blank art, sound and video. AudioSource plays nothing but keeps its state, Camera keeps its fields, a
// ParticleSystem emits nothing but plays when its object turns active (as with Unity's playOnAwake) and is alive
// until its duration (Unity's default, 5 s, unless the scene sets it) has passed in scaled time, then stops,
// WWW downloads nothing (a blank texture, done at once), and VideoPlayer prepares on the next frame and ends on
// the frame after Play.
using System;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	[StandIn]
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	[StandIn]
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
	}

	// A MonoBehaviour here (a Component in Unity), so that it runs on the frame loop.
	[StandIn]
	public class ParticleSystem : MonoBehaviour
	{
		[SerializeField]
		float duration = 5; // main.duration in Unity
		[NonSerialized]
		float played = -1; // seconds played; below 0 while stopped

		public bool IsAlive(bool withChildren) { return played >= 0; }

		void OnEnable() { played = 0; }
		void OnDisable() { played = -1; }
		void Update() { if (played >= 0 && (played += Time.deltaTime) >= duration) played = -1; }
	}

	public class WWW : IDisposable
	{
		public WWW(string url) { }
		public Texture2D texture { get { return new Texture2D(); } }
		public void Dispose() { }
	}
}

namespace UnityEngine.Video
{
	// A MonoBehaviour here (a Behaviour in Unity), so that it runs on the frame loop.
	[StandIn]
	public class VideoPlayer : MonoBehaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public event EventHandler prepareCompleted, loopPointReached;
		int prepareAt = -1, endAt = -1;

		public void Prepare() { prepareAt = Engine.FrameCount + 1; }
		public void Play() { endAt = Engine.FrameCount + 2; }
		public void Pause() { endAt = -1; }

		void Update()
		{
			if (prepareAt >= 0 && Engine.FrameCount >= prepareAt)
			{
				prepareAt = -1;
				prepareCompleted?.Invoke(this);
			}
			if (endAt >= 0 && Engine.FrameCount >= endAt)
			{
				endAt = -1;
				loopPointReached?.Invoke(this);
			}
		}
	}
}

namespace UnityEngine.EventSystems { }
namespace UnityEngine.UI { }
