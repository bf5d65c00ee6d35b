// The objects the game keeps across scenes (DontDestroyOnLoad), made once before the Title scene,
// with the names and tags the code finds them by.
using System;
using UnityEngine;

public static class Persistent
{
	public static GameObject GameDataObj, SoundObj, AdObj;

	public static void Build()
	{
		EngineHost.Build(() => {
			// GameData: FileController first, GameData.Awake takes it with GetComponent.
			GameDataObj = Root("GameData", "GameData");
			GameDataObj.AddComponent<FileController>();
			GameDataObj.AddComponent<ItemController>().itemData = Resources.Load<ItemData>("ItemData");
			GameDataObj.AddComponent<LocalizeData>();
			GameDataObj.AddComponent<GameData>();

			// SoundManager with its clips in the order of its enums (the art and sound are blank).
			SoundObj = Root("SoundManager", "SoundManager");
			SoundManager sound = SoundObj.AddComponent<SoundManager>();
			sound.BGM = Clips("Sound/BGM/", typeof(SoundManager.ENUM_BGM));
			sound.SE = Clips("Sound/SE/", typeof(SoundManager.ENUM_SE));
			sound.Voice = new AudioClip[0];		// FileDownLoader fills it from the download
			SoundObj.AddComponent<VoiceManager>();

			AdObj = Root("AdManager", "AdManager");
			AdObj.AddComponent<TapjoyManager>();
			AdObj.AddComponent<AdController>();

			Root("AdfuriInterstitial", "AdfuriInterstitial").AddComponent<AdfurikunMovieInterstitialUtility>();
			Root("AdfuriMovieReward", "MovieReward").AddComponent<AdfurikunMovieRewardUtility>();
			Root("AdmobManager", "AdmobManager").AddComponent<AdmobManager>().Android_Banner = "YOUR_ADMOB_BANNER_ID";
			Root("NCMBManager", "NCMBManager").AddComponent<NCMBClass>();
			Root("GoogleAnalytics", "Untagged").AddComponent<GoogleAnalytics>();
		});
	}

	static GameObject Root(string name, string tag)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}

	static AudioClip[] Clips(string dir, Type names)
	{
		string[] n = Enum.GetNames(names);
		AudioClip[] clips = new AudioClip[n.Length];
		for (int i = 0; i < n.Length; i++) clips[i] = Resources.Load<AudioClip>(dir + n[i]);
		return clips;
	}
}
