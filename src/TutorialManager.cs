using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Tutorial on the "TutorialSet" object GameManager makes (tag "Tutorial"). It shows the rows of
/// TutorialMessageData whose tutoNo is the story count, one row a tap. Counts 0-11 are the first
/// play and follow on from each other; from 12 on the adventure part waits for AdventureProc.
/// </summary>
public class TutorialManager : MonoBehaviour {

	// インスペクター設定
	public TutorialMessageData messageData;
	public GameObject messageWindow;	// 吹き出し（メッセージがない間は隠す）
	public Text speakerText;
	public Text messageText;

	// ストーリー番号
	private const int TUTO_ADV_START = 12;	// 冒険の紹介（GameManagerが渡す番号）
	private const int TUTO_ADV_STEP = 15;	// 冒険の最後のステージ
	private const int TUTO_ADV_RESULT = 16;	// 冒険の結果（チュートリアルの最後）

	private GameData gameData;
	private int storyCount = 0;
	private ArrayList messages;
	private int line;

	void Awake () {
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
	}

	void Start () {
		ShowStory ();
	}

	// GameManagerが生成直後（Startの前）に呼ぶ
	public void SetTutorialStoryCount (int count) {
		storyCount = count;
	}

	// 冒険の1,2ステージ目（ステージ1は13、ステージ2は14。同じステージの2回目の配布では進めない）
	public void NextTutorial () {
		int count = TUTO_ADV_START + GameObject.Find(Constant.GO_ADV_PROC_WINDOW).GetComponent<AdventureProc>().stage;
		if (count == storyCount) {
			return;
		}
		storyCount = count;
		ShowStory ();
	}

	// 冒険の3ステージ目
	public void AdvStep () {
		storyCount = TUTO_ADV_STEP;
		ShowStory ();
	}

	// 冒険の結果
	public void AdvResult () {
		storyCount = TUTO_ADV_RESULT;
		ShowStory ();
	}

	// 吹き出しをタップした
	public void NextMessage () {
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.SELECT, 0.7f);
		line++;
		if (line < messages.Count) {
			ShowLine ();
			return;
		}

		if (storyCount < TUTO_ADV_START - 1) {
			// 最初のプレイの説明は続けて出す
			storyCount++;
			ShowStory ();
		} else if (storyCount >= TUTO_ADV_RESULT) {
			EndTutorial ();
		} else {
			// 次の呼び出しまで待つ
			messageWindow.SetActive (false);
		}
	}

	// 今のストーリー番号の行を集めて最初の行を出す
	private void ShowStory () {
		messages = new ArrayList ();
		foreach (TutorialMessageData.Param param in messageData.sheets[0].list) {
			if (param.tutoNo == storyCount) {
				messages.Add (param);
			}
		}
		line = 0;

		if (messages.Count == 0) {
			messageWindow.SetActive (false);
			return;
		}
		ShowLine ();
	}

	private void ShowLine () {
		TutorialMessageData.Param param = messages [line] as TutorialMessageData.Param;
		messageWindow.SetActive (true);
		speakerText.text = param.speaker;
		// The daughter's name can appear in the text as [娘], as in the event texts.
		messageText.text = param.message.Replace ("[娘]", gameData.activeGirl.name);
	}

	// 冒険チュートリアル終了
	private void EndTutorial () {
		gameData.saveData.tutoFlg_adv = false;
		gameData.Save ();
		Destroy (gameObject);
	}
}
