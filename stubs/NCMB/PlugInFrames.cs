// Helper of the plug-in stand-ins (NCMB, Tapjoy, Unity IAP; no plug-in of its own): their answers run on
// a later frame, as the real SDKs answer asynchronously. A hidden runner object kept across scenes runs
// what was posted in its next Update; it is made again after the host's reset destroyed it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
	internal class PlugInFrames : MonoBehaviour
	{
		static PlugInFrames runner;
		static List<Action> queue = new List<Action>();
		bool dead;

		public static void Post(Action action)
		{
			if (runner == null || runner.dead) {
				queue.Clear();
				GameObject go = new GameObject("PlugInStandIns");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<PlugInFrames>();
			}
			queue.Add(action);
		}

		void Update()
		{
			Action[] now = queue.ToArray();
			queue.Clear();
			foreach (Action action in now) {
				try {
					action();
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
