// Stand-in for the hidden object that an outside SDK (Aether, Facebook, Unity IAP) keeps in the game to
// hand its answers back: not a Unity API. The service stand-ins give their answers to ServiceObject.Later,
// which runs each one on a following frame, from the Update of a DontDestroyOnLoad object named
// "ServiceObject" that it makes when needed; an answer that throws is logged and the others still run. Engine.Reset destroys that object with the answers not yet run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class ServiceObject : MonoBehaviour
	{
		static ServiceObject live;
		readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

		internal static void Later(Action answer)
		{
			if (!live || !live.gameObject)
			{
				live = new GameObject("ServiceObject").AddComponent<ServiceObject>();
				DontDestroyOnLoad(live);
			}
			live.answers.Add(new KeyValuePair<int, Action>(Engine.FrameCount, answer));
		}

		void Update()
		{
			int now = Engine.FrameCount;
			List<KeyValuePair<int, Action>> due = answers.FindAll(a => a.Key < now);
			answers.RemoveAll(a => a.Key < now);
			foreach (KeyValuePair<int, Action> a in due)
			{
				try { a.Value(); }
				catch (Exception e) { Debug.LogError(e); }
			}
		}
	}
}
