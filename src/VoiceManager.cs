/*
 * Plays one of the active girl's voice lines with a given percent chance, through SoundManager.
 */
using UnityEngine;

public class VoiceManager : MonoBehaviour {

	GameObject game;
	GameData gameData;

	// Use this for initialization
	void Awake () {
		game = GameObject.FindGameObjectWithTag ("GameData");
		gameData = game.GetComponent<GameData> ();
	}

	public void PlayVoice (int voiceType, int probability)
	{
		// Step 2 and type 3 give 13, which is chara2cv_3. Random.Range(0,100) returns 0 to 99, so
		// a probability of 30 plays on rolls 0 to 29.
		int voiceNo = gameData.activeGirl.step * 5 + voiceType;
		int rand = Random.Range (0,100);
		if (rand < probability) {
			SoundManager.Instance.PlayVoice((SoundManager.ENUM_VOICE)voiceNo, 1f);
		}
	}
}
