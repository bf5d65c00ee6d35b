/*
 * Plays background music, sound effects and voices from clips assigned in the inspector. It uses
 * one looping music source plus pools of 16 effect and 16 voice sources added to its own
 * GameObject. Callers reach it through Instance and pick clips by enum value, which is used as the
 * array index. Each Play method first checks an on/off PlayerPrefs flag and stores the requested
 * volume in the shared SoundVolume, and Update pushes mute and volume to every source each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour 
{
	protected static SoundManager instance;

	private AudioSource BGMsource;
	private AudioSource[] SEsources = new AudioSource[16];
	private AudioSource[] VoiceSources = new AudioSource[16];
	public AudioClip[] BGM;										// BGM音源
	public AudioClip[] SE;										// SE音源
	public AudioClip[] Voice;									// Voice音源
	public SoundVolume volume = new SoundVolume();
	
	//音源データの種類　インスペクターのBGM,SE,Voiceの配列順番に合わせる
	public enum ENUM_BGM
	{
		MAIN,
		ADVENTURE,
		SCHEDULEPROC,
		BATTLE,
		TITLE,
		OPENING,
		ENDING,
		EVENT_INDOOR,
		EVENT_TOWN,
		EVENT_BATTLE,
		EVENT_DANCE,
		EVENT_PRE_ENDING,
		EVENT_FOREST,
		EVENT_KNIGHT,
		EVENT_BAR,
	}

	public enum ENUM_SE
	{
		SCH_PEN,
		SCH_HANKO,
		ADV_ATTACK,
		BUTTON,
		SELECT_CARD,
		SELECT,
		ADV_BAKUHA,
		COIN,
		ITEM,
	}

	public enum ENUM_VOICE
	{
		/// <summary>
		/// Five clips per character and sixteen characters, so the index is character * 5 + clip,
		/// as VoiceManager computes it.
		/// </summary>
		chara0cv_0,
		chara0cv_1,
		chara0cv_2,
		chara0cv_3,
		chara0cv_4,
		chara1cv_0,
		chara1cv_1,
		chara1cv_2,
		chara1cv_3,
		chara1cv_4,
		chara2cv_0,
		chara2cv_1,
		chara2cv_2,
		chara2cv_3,
		chara2cv_4,
		chara3cv_0,
		chara3cv_1,
		chara3cv_2,
		chara3cv_3,
		chara3cv_4,
		chara4cv_0,
		chara4cv_1,
		chara4cv_2,
		chara4cv_3,
		chara4cv_4,
		chara5cv_0,
		chara5cv_1,
		chara5cv_2,
		chara5cv_3,
		chara5cv_4,
		chara6cv_0,
		chara6cv_1,
		chara6cv_2,
		chara6cv_3,
		chara6cv_4,
		chara7cv_0,
		chara7cv_1,
		chara7cv_2,
		chara7cv_3,
		chara7cv_4,
		chara8cv_0,
		chara8cv_1,
		chara8cv_2,
		chara8cv_3,
		chara8cv_4,
		chara9cv_0,
		chara9cv_1,
		chara9cv_2,
		chara9cv_3,
		chara9cv_4,
		chara10cv_0,
		chara10cv_1,
		chara10cv_2,
		chara10cv_3,
		chara10cv_4,
		chara11cv_0,
		chara11cv_1,
		chara11cv_2,
		chara11cv_3,
		chara11cv_4,
		chara12cv_0,
		chara12cv_1,
		chara12cv_2,
		chara12cv_3,
		chara12cv_4,
		chara13cv_0,
		chara13cv_1,
		chara13cv_2,
		chara13cv_3,
		chara13cv_4,
		chara14cv_0,
		chara14cv_1,
		chara14cv_2,
		chara14cv_3,
		chara14cv_4,
		chara15cv_0,
		chara15cv_1,
		chara15cv_2,
		chara15cv_3,
		chara15cv_4,
	}

	/// <summary>
	/// Finds the object lazily on first use and caches it; when none exists it logs an error and
	/// returns null.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (SoundManager)FindObjectOfType (typeof(SoundManager));

				if (instance == null)
				{
					Debug.LogError ("SoundManager Instance Error");
				}
			}
			
			return instance;
		}
	}
	
	void Awake()
	{
		
		// Any later copy tagged SoundManager destroys itself so that one survives scene changes.
		// Destroy is deferred, so the copy still adds its sources below.
		GameObject[] managers = GameObject.FindGameObjectsWithTag("SoundManager");
		if (managers.Length > 1) {
			Destroy(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
		}

		//BGM用のAudioSourceを作る
		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;

		//SE用のAudioSourceを作る
		for (int i = 0; i < SEsources.Length; i++) 
		{
			SEsources[i] = gameObject.AddComponent<AudioSource>();
		}
		for (int i = 0; i < VoiceSources.Length; i++) 
		{
			VoiceSources[i] = gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// Volume values set by the Play methods take effect here, on the next frame, not at Play time.
	/// </summary>
	void Update()
	{
		BGMsource.mute = volume.Mute;

		foreach (AudioSource source in SEsources)
		{
			source.mute = volume.Mute;
		}
		foreach (AudioSource source in VoiceSources)
		{
			source.mute = volume.Mute;
		}

		BGMsource.volume = volume.BGM;

		foreach (AudioSource source in SEsources)
		{
			source.volume = volume.SE;
		}

		foreach (AudioSource source in VoiceSources)
		{
			source.volume = volume.Voice;
		}
	}

	//BGM流す用
	public void PlayBGM(ENUM_BGM bgmNo, float volumeNum = 0.6f, bool loopFlg = true)
	{
		int no = (int)bgmNo;
		
		if (PlayerPrefs.GetInt("pokega_sound_flg", 1) == 1)
		{
			//該当のデータがなければ終了
			if (no < 0 || no >= BGM.Length)
			{
				return;
			}

			//すでに流れてる音楽なら終了
			if (BGMsource.clip == BGM[no])
			{
				return;
			}


			BGMsource.loop = loopFlg;
			volume.BGM = volumeNum;
			
			BGMsource.Stop();
			
			//音源データ設置
			BGMsource.clip = BGM[no];
			
			//音楽再生
			BGMsource.Play();
		}
	}
	
	public void StopBGM()
	{
		BGMsource.Stop();
		BGMsource.clip = null;
	}

	//SE流す用
	public void PlaySE(ENUM_SE seNo, float volumeNum = 0.7f)
	{
		int no = (int)seNo;

		if (PlayerPrefs.GetInt("pokega_se_flg", 1) == 1)
		{
			//該当のデータがなければ終了
			if (no < 0 || SE.Length <= no)
			{
				return;
			}
			
			// The first idle source plays the clip; if all 16 are busy, the effect is dropped.
			// volume.SE is shared, so the new level also applies to effects already playing.
			foreach (AudioSource source in SEsources)
			{
				if (source.isPlaying == false)
				{			
					//音源データ設置
					source.clip = SE[no];
					volume.SE = volumeNum;
					
					//音楽再生
					source.Play();
					
					return;
				}
			}
		}
	}
	
	public void StopSE()
	{
		foreach (AudioSource source in SEsources)
		{
			source.Stop();
			source.clip = null;
		}
	}

	//Voice流す用
	public void PlayVoice(ENUM_VOICE voiceNo, float volumeNum = 1.0f)
	{
		int no = (int)voiceNo;

		// Unlike music and effects, voice defaults to off: it plays only once pokega_voice_flg is
		// set to 1.
		if (PlayerPrefs.GetInt("pokega_voice_flg", 0) == 1)
		{
			//該当のデータがなければ終了
			if (no < 0 || Voice.Length <= no)
			{
				return;
			}
			
			foreach (AudioSource source in VoiceSources)
			{
				if (source.isPlaying == false)
				{			
					//音源データ設置
					source.clip = Voice[no];
					volume.Voice = volumeNum;
					
					//音楽再生
					source.Play();
					
					return;
				}
			}
		}
	}
	
	public void StopVoice()
	{
		foreach (AudioSource source in VoiceSources)
		{
			source.Stop();
			source.clip = null;
		}
	}

}
