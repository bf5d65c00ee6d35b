// Stand-in for the Tapjoy plug-in (no offer wall service here): always connected; the currency balance
// is held here (Tapjoy.StandInBalance, 0 unless a test sets it) and SpendCurrency lowers it. Answers come
// through the events on a later frame; handlers on destroyed objects are skipped. The Tapjoy files the
// game ships (TapjoyCallbacksSample, TapjoyUnityInit) stay in src.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using StandIn;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public const string StandInCurrencyName = "Crystal";
		public static int StandInBalance;

		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnGetCurrencyBalanceResponseFailureHandler(string error);
		public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseFailureHandler(string error);

		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;

		public static bool IsConnected {
			get { return true; }
		}

		public static void GetCurrencyBalance()
		{
			PlugInFrames.Post(() => {
				foreach (OnGetCurrencyBalanceResponseHandler h in Live(OnGetCurrencyBalanceResponse)) h(StandInCurrencyName, StandInBalance);
			});
		}

		public static void SpendCurrency(int amount)
		{
			PlugInFrames.Post(() => {
				if (amount < 0 || amount > StandInBalance) {
					foreach (OnSpendCurrencyResponseFailureHandler h in Live(OnSpendCurrencyResponseFailure)) h("Balance too low");
					return;
				}
				StandInBalance -= amount;
				foreach (OnSpendCurrencyResponseHandler h in Live(OnSpendCurrencyResponse)) h(StandInCurrencyName, StandInBalance);
			});
		}

		// The handlers of an event whose object (if any) has not been destroyed.
		internal static IEnumerable<Delegate> Live(Delegate d)
		{
			if (d == null) return new Delegate[0];
			return d.GetInvocationList().Where(h => !(h.Target is UnityEngine.Object) || (UnityEngine.Object)h.Target != null).ToArray();
		}
	}

	public class TJPlacement
	{
		public delegate void OnContentDismissHandler(TJPlacement placement);
		public static event OnContentDismissHandler OnContentDismiss;

		readonly string name;
		bool ready;

		TJPlacement(string name)
		{
			this.name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public void RequestContent() { ready = true; }

		public bool IsContentReady() { return ready; }

		// Shows nothing: the placement is dismissed on the next frame.
		public void ShowContent()
		{
			if (!ready) return;
			ready = false;
			Debug.Log("Tapjoy placement shown (stand-in): " + name);
			PlugInFrames.Post(() => {
				foreach (OnContentDismissHandler h in Tapjoy.Live(OnContentDismiss)) h(this);
			});
		}
	}

	public abstract class TapjoyRuntimeCallbacks : MonoBehaviour
	{
		public virtual string GetFyberUserId() { return string.Empty; }
	}
}

namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static void Install() { }
	}
}

namespace TapjoyUnity.Internal.UnityCompat
{
	public class SceneCompat
	{
		public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path) { }
	}

	// What the plug-in learns of the engine's scenes; the stand-in keeps it and does nothing with it.
	public static class UnityDependency
	{
		public static Func<int> sceneCount;
		public static Func<SceneCompat> GetActiveScene;
		public static Func<int, SceneCompat> GetSceneAt;
		public static Func<object, string> ToJson;

		public static void OnActiveSceneChanged(SceneCompat oldScene, SceneCompat newScene) { }
		public static void OnSceneLoaded(SceneCompat scene, int mode) { }
		public static void OnSceneUnloaded(SceneCompat scene) { }
	}
}
