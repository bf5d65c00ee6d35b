// Helper of the plug-in stand-ins (NCMB, Tapjoy, Unity IAP; no plug-in of its own): their answers run on
// a later frame, as the real SDKs answer asynchronously. A hidden runner object kept across scenes runs,
// in its Update, what was posted before this frame; it is made again after the host's reset destroyed it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
	internal class PlugInFrames : MonoBehaviour
	{
		static PlugInFrames runner;
		static List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
		bool dead;

		public static void Post(Action action)
		{
			if (runner == null || runner.dead) {
				queue.Clear();
				GameObject go = new GameObject("PlugInStandIns");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<PlugInFrames>();
			}
			queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		void Update()
		{
			// What was posted during this frame waits for the next one.
			List<KeyValuePair<int, Action>> now = queue.FindAll(p => p.Key < Time.frameCount);
			queue.RemoveAll(p => p.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> p in now) {
				try {
					p.Value();
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}

		void OnDestroy()
		{
			dead = true;
			if (runner == this) queue.Clear();
		}
	}
}
