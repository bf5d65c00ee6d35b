/*
 * Builds bare objects by hand rather than loading a scene, then steps the frame loop to check
 * timed behaviour: a toast fading in and out and destroying itself, and an alert closing only
 * after the sound wait.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The frame loop carries the game's own timed flows: iTween's onupdate and oncomplete, a coroutine
/// started by message, Invoke and Destroy.
/// </summary>
public class RuntimeTests : GameTest
{
	[Fact]
	public void ToastFadesInHoldsFadesOutAndDestroysItself()
	{
		Persistent.Build();
		new GameObject("ui_popup_place");
		ToastMessage toast = null;
		EngineHost.Build(() => {
			GameObject go = new GameObject("Toast");
			toast = go.AddComponent<ToastMessage>();
			toast.toastBg = go.AddComponent<Image>();
			toast.toastMessage = new GameObject("Message").AddComponent<Text>();
			toast.toastMessage.transform.SetParent(go.transform, false);
		});
		toast.SetMessage("Saved");

		// Timeline: part-faded at 0.5 seconds, fully shown at 1.3, fading at 2.3 and destroyed by
		// 3.3, which the == null check detects through Unity's destroyed-object comparison.
		EngineHost.RunSeconds(0.5f);
		Assert.InRange(toast.toastBg.color.a, 0.3f, 0.7f);
		Assert.Equal("ui_popup_place", toast.transform.parent.name);
		EngineHost.RunSeconds(0.8f);
		Assert.Equal(1f, toast.toastBg.color.a);
		EngineHost.RunSeconds(1.0f);
		Assert.True(toast.toastBg.color.a < 1f);
		EngineHost.RunSeconds(1.0f);
		Assert.True(toast == null);
		AssertNoErrors();
	}

	[Fact]
	public void AlertClosesAfterTheSoundWait()
	{
		Persistent.Build();
		new GameObject("ui_popup_place");
		ItemAlert alert = null;
		EngineHost.Build(() => alert = new GameObject("ItemAlert").AddComponent<ItemAlert>());
		EngineHost.Step();

		alert.SelectNO();
		EngineHost.Step();
		// One frame after SelectNO the alert still exists; it goes only once Constant.SOUND_WAIT
		// has passed.
		Assert.False(alert == null);
		EngineHost.RunSeconds(Constant.SOUND_WAIT + 0.1f);
		Assert.True(alert == null);
		AssertNoErrors();
	}
}
