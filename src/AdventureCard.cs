/*
 * Drives one adventure card. The proc assigns a number and one of four decks with a face type,
 * FadeInCard shows the back, ReverseAnimation flips the card face up, and FadeOutCard fades it out
 * and then destroys it. Each Set*Card call picks the face sprite by casting the type enum to an
 * index into that deck's file name array, so the enum order must match the array order.
 * OnClickCard finds the AdventureProc by name and then either starts a fight or advances the
 * proc's step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One card of AdventureProc's card sets (cardPref). Dealt face down; a tap while the proc waits
/// for a pick hands the card's type to the proc and moves the card to SelectCardSet.
/// </summary>
public class AdventureCard : MonoBehaviour {

	// カードの山
	private enum CARD_DECK {
		NONE,
		FIRST,		// 1枚目
		ENEMY,		// 2枚目（戦闘）
		BOSS,		// 2枚目（ボス）
		TRESURE,	// 2枚目（宝箱）
	}

	private const string CARD_IMG_DIR = "Adventure/Card/";
	private const string CARD_BACK = "card_back";
	/// <summary>
	/// Indices follow the type enum; for example, a type whose int value is 2 loads
	/// Adventure/Card/card_treasure.
	/// </summary>
	private readonly string[] FIRST_CARD = new string[]{"card_enemy","card_boss","card_treasure","card_none"};
	/// <summary>
	/// Enemy and boss cards both take their faces from BATTLE_CARD.
	/// </summary>
	private readonly string[] BATTLE_CARD = new string[]{"card_victory","card_lose"};
	private readonly string[] TRESURE_CARD = new string[]{"card_item","card_money","card_trap"};

	private const float FADE_TIME = 0.2f;
	private const float REVERSE_TIME = 0.1f;

	public int cardNo;
	private CARD_DECK deck = CARD_DECK.NONE;
	private Constant.ADV_CARDSET_1_TYPE firstType;
	private Constant.ADV_CARDSET_2_1_TYPE battleType;
	private Constant.ADV_CARDSET_2_2_TYPE tresureType;

	private Image cardImg;
	private Sprite faceSprite;
	private bool openFlg;

	void Awake () {
		cardImg = GetComponent<Image>();
		// 配られてから FadeInCard で見えるようにする
		cardImg.sprite = Resources.Load<Sprite>(CARD_IMG_DIR + CARD_BACK);
		UpdateAlpha(0f);
	}

	// ---------- AdventureProc からのメッセージ ----------
	public void SetCardNo (int no) {
		cardNo = no;
	}

	public void SetFirstCard (Constant.ADV_CARDSET_1_TYPE type) {
		deck = CARD_DECK.FIRST;
		firstType = type;
		// A type whose int value is outside the array's range throws IndexOutOfRangeException
		// here.
		faceSprite = Resources.Load<Sprite>(CARD_IMG_DIR + FIRST_CARD[(int)type]);
	}

	public void SetEnemyCard (Constant.ADV_CARDSET_2_1_TYPE type) {
		deck = CARD_DECK.ENEMY;
		battleType = type;
		faceSprite = Resources.Load<Sprite>(CARD_IMG_DIR + BATTLE_CARD[(int)type]);
	}

	public void SetBossCard (Constant.ADV_CARDSET_2_1_TYPE type) {
		deck = CARD_DECK.BOSS;
		battleType = type;
		faceSprite = Resources.Load<Sprite>(CARD_IMG_DIR + BATTLE_CARD[(int)type]);
	}

	public void SetTresureCard (Constant.ADV_CARDSET_2_2_TYPE type) {
		deck = CARD_DECK.TRESURE;
		tresureType = type;
		faceSprite = Resources.Load<Sprite>(CARD_IMG_DIR + TRESURE_CARD[(int)type]);
	}

	// フェードイン
	public void FadeInCard () {
		Hashtable hash = new Hashtable();
		hash.Add("from", 0f);
		hash.Add("to", 1f);
		hash.Add("time", FADE_TIME);
		hash.Add("onupdate", "UpdateAlpha");
		// ValueTo sends each tweened value to UpdateAlpha, so the alpha runs from 0 to 1 over 0.2
		// s.
		iTween.ValueTo(gameObject, hash);
	}

	// フェードアウトして消える
	public void FadeOutCard () {
		// Any running tween is stopped first so a fade-in still in progress cannot fight the
		// fade-out. The fade starts from the current alpha, so a card at 0.4 goes from 0.4 to 0
		// over the full 0.2 s.
		iTween.Stop(gameObject);
		Hashtable hash = new Hashtable();
		hash.Add("from", cardImg.color.a);
		hash.Add("to", 0f);
		hash.Add("time", FADE_TIME);
		hash.Add("onupdate", "UpdateAlpha");
		// DestroyCard runs only after the fade-out completes.
		hash.Add("oncomplete", "DestroyCard");
		iTween.ValueTo(gameObject, hash);
	}

	/// <summary>
	/// カードをめくって表を見せる（2回目以降は何もしない）
	/// </summary>
	public void ReverseAnimation () {
		if (openFlg) {
			return;
		}
		openFlg = true;
		Hashtable hash = new Hashtable();
		// The x scale shrinks to 0 in 0.1 s, then ShowFace swaps in the face sprite and restores
		// the x scale to 1 in another 0.1 s. This way the swap happens while the card is edge-on.
		hash.Add("x", 0f);
		hash.Add("time", REVERSE_TIME);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncomplete", "ShowFace");
		iTween.ScaleTo(gameObject, hash);
	}

	private void ShowFace () {
		cardImg.sprite = faceSprite;
		Hashtable hash = new Hashtable();
		hash.Add("x", 1f);
		hash.Add("time", REVERSE_TIME);
		hash.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo(gameObject, hash);
	}

	private void UpdateAlpha (float value) {
		cardImg.color = new Color(1f, 1f, 1f, value);
	}

	private void DestroyCard () {
		Destroy(gameObject);
	}

	// ---------- タップ ----------

	/// <summary>
	/// カードを選ぶ。普通の敵のカードはバトルセットが戦い（BattleWin/BattleLose）、
	/// それ以外は AdventureProc.ActionStepStart で次へ進む。
	/// </summary>
	public void OnClickCard () {
		AdventureProc proc = GameObject.Find(Constant.GO_ADV_PROC_WINDOW).GetComponent<AdventureProc>();
		// Taps outside the proc's SELECT status, or on a card never given a deck, are ignored.
		if (proc.proc_status != AdventureProc.ADV_PROC_STATUS.SELECT || deck == CARD_DECK.NONE) {
			return;
		}

		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT_CARD, 0.7f);

		proc.selectedCard = gameObject;
		// ENEMY and BOSS both write activeType_Second_1, and the deck kept on the card decides the
		// next step below.
		switch (deck) {
		case CARD_DECK.FIRST:
			proc.activeType_First = firstType;
			break;
		case CARD_DECK.ENEMY:
		case CARD_DECK.BOSS:
			proc.activeType_Second_1 = battleType;
			break;
		case CARD_DECK.TRESURE:
			proc.activeType_Sedond_2 = tresureType;
			break;
		}
		proc.SelectedCard();
		proc.DeleteSelectMsg();

		// 選んだカードは SelectCardSet へ（残りは CardSet でめくられる）
		transform.SetParent(GameObject.Find("SelectCardSet").transform, false);
		transform.localPosition = Vector2.zero;

		// Only an ENEMY card sends FightMonster to the action set; BOSS, FIRST and TRESURE cards
		// call ActionStepStart instead.
		if (deck == CARD_DECK.ENEMY) {
			proc.actionSet.SendMessage("FightMonster");
		} else {
			proc.ActionStepStart();
		}
	}
}
