/*
 * Animates the girl's mini character by swapping sprites on its Image and moving it with iTween.
 * Awake records the placed position and loads every sprite for the active girl's step from
 * MiniChara/Adventure. ChangeStatus resets the frame counters and shows a state's first sprite,
 * and Update then plays the walk cycles and repeats the attack. The attack and unlock moves are
 * measured from the start position. StopAttack and ResetPosition stop tweens and coroutines and
 * return the character to that position, so a later state starts clean.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The girl's mini character in the adventure: on the stage map (advStageChara: WALK, STOP) and in
/// the action scene (actionChara: WALK2, STOP2, ATTACK, TRAP and the battle and chest motions).
/// </summary>
public class AdventureChara : MonoBehaviour {

	public enum CHARA_ACTION {
		STOP,	// 待機（マップ）
		WALK,	// 歩行（マップ）
		STOP2,	// 待機（アクション）
		WALK2,	// 歩行（アクション）
		ATTACK,	// 攻撃
		TRAP,	// 罠にかかった
	};

	// ミニキャラ表示用
	public Image charaImg;

	private const string MINI_CHARA_RESORCE_PATH = "MiniChara/Adventure/";
	/// <summary>
	/// MAP_WALK and WALK each list four frames, matching the four-slot sprite arrays filled in
	/// Awake.
	/// </summary>
	private readonly string[] MAP_WALK = new string[]{"_b_03","_b_04","_b_05","_b_06"};
	private readonly string[] WALK = new string[]{"_b_08","_b_09","_b_10","_b_11"};
	private const string VICTORY = "_b_01";
	private const string LOSE = "_b_02";
	private const string DASH = "_b_07";
	private const string TRAP = "_b_12";
	private const string UNLOCK = "_b_13";
	private const string ATTACK = "_b_15";

	private Sprite[] spriteMapWalk = new Sprite[4];
	private Sprite[] spriteWalk = new Sprite[4];
	private Sprite spriteVictory;
	private Sprite spriteLose;
	private Sprite spriteDash;
	private Sprite spriteTrap;
	private Sprite spriteUnlock;
	private Sprite spriteAttack;

	// 攻撃で前に出る距離、宝箱の前までの距離
	private const float ATTACK_DISTANCE = 70f;
	private const float UNLOCK_DISTANCE = 60f;

	// スプライト制御用
	private float walkTimer;
	private float walkTime = 0.2f;
	private int walkFrame;
	private float attackTimer;
	private float attackTime = 1f;

	public CHARA_ACTION action;
	private Vector3 startPosition;

	void Awake () {
		// 置かれた場所が初期位置
		startPosition = transform.localPosition;

		// The step is zero-padded to two digits; for example, step 3 gives "03", so the first map
		// frame loads MiniChara/Adventure/03_b_03.
		string girlStep = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().activeGirl.step.ToString("00");
		// spriteWalk.Length bounds both arrays, which holds because both have four slots.
		for (int i = 0; i < spriteWalk.Length; i++) {
			spriteMapWalk[i] = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + MAP_WALK[i]);
			spriteWalk[i] = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + WALK[i]);
		}
		spriteVictory = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + VICTORY);
		spriteLose = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + LOSE);
		spriteDash = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + DASH);
		spriteTrap = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + TRAP);
		spriteUnlock = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + UNLOCK);
		spriteAttack = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + ATTACK);
	}

	////////////////////////////////////////
	/// アクション切替
	////////////////////////////////////////
	public void ChangeStatus (CHARA_ACTION toAction) {
		action = toAction;
		walkTimer = 0f;
		walkFrame = 0;
		// 攻撃は切り替えてすぐ1回目
		attackTimer = attackTime;

		// STOP and WALK show the map frame, while the action states show the action frame. Update
		// does not animate STOP, STOP2 or TRAP, so they keep this sprite.
		switch (action) {
		case CHARA_ACTION.STOP:
		case CHARA_ACTION.WALK:
			SetSprite(spriteMapWalk[0]);
			break;
		case CHARA_ACTION.STOP2:
		case CHARA_ACTION.WALK2:
		case CHARA_ACTION.ATTACK:
			SetSprite(spriteWalk[0]);
			break;
		case CHARA_ACTION.TRAP:
			SetSprite(spriteTrap);
			break;
		}
	}

	void Update () {
		switch (action) {
		case CHARA_ACTION.WALK:
			ActionWalk(spriteMapWalk);
			break;
		case CHARA_ACTION.WALK2:
			ActionWalk(spriteWalk);
			break;
		case CHARA_ACTION.ATTACK:
			// With attackTime at 1, ATTACK starts an AttackAnimation roughly once per second.
			attackTimer += Time.deltaTime;
			if (attackTimer >= attackTime) {
				attackTimer = 0f;
				// The coroutine is started by name so StopAttack can stop it with
				// StopCoroutine(string).
				StartCoroutine("AttackAnimation");
			}
			break;
		}
	}

	// 歩く
	private void ActionWalk (Sprite[] sprites) {
		walkTimer += Time.deltaTime;
		// With walkTime at 0.2, the four frames cycle in 0.8 s. The frame counter advances before
		// drawing, so after ChangeStatus shows frame 0, the next frame shown is frame 1.
		if (walkTimer >= walkTime) {
			walkTimer = 0f;
			walkFrame++;
			if (walkFrame >= sprites.Length) {
				walkFrame = 0;
			}
			SetSprite(sprites[walkFrame]);
		}
	}

	/// <summary>
	/// 攻撃アニメーション：前に出て攻撃し、元の位置に戻る
	/// </summary>
	IEnumerator AttackAnimation () {
		SetSprite(spriteDash);
		// The character dashes 70 units right of the start in 0.1 s, holds the attack frame for
		// 0.1 s, then returns to the start in 0.2 s. The whole motion takes 0.4 s, inside the 1 s
		// attack period.
		MoveX(startPosition.x + ATTACK_DISTANCE, 0.1f);
		yield return new WaitForSeconds(0.1f);

		SetSprite(spriteAttack);
		SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.ADV_ATTACK, 0.7f);
		yield return new WaitForSeconds(0.1f);

		SetSprite(spriteWalk[0]);
		MoveX(startPosition.x, 0.2f);
	}

	/// <summary>
	/// 宝箱の前まで歩いて鍵を開ける
	/// </summary>
	public void MoveToUnlockTresure () {
		ChangeStatus(CHARA_ACTION.WALK2);
		Hashtable hash = new Hashtable();
		// The target is 60 units right of the start and is reached in 1 s; oncompletetarget sends
		// UnlockTresure to this object on arrival.
		hash.Add("x", startPosition.x + UNLOCK_DISTANCE);
		hash.Add("time", 1f);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncompletetarget", gameObject);
		hash.Add("oncomplete", "UnlockTresure");
		iTween.MoveTo(gameObject, hash);
	}

	private void UnlockTresure () {
		// action is set directly rather than through ChangeStatus so that the unlock sprite is not
		// replaced by the first walk frame.
		action = CHARA_ACTION.STOP2;
		SetSprite(spriteUnlock);
	}

	/// <summary>
	/// 勝利する：攻撃をやめ、少ししてから跳ねる
	/// </summary>
	public void Victory () {
		StopAttack();
		SetSprite(spriteVictory);
		StartCoroutine("JumpVictory");
	}

	IEnumerator JumpVictory () {
		// After a 1 s wait, the image child (not this object) moves between its position and local
		// y 14, looping pingPong until StopJump.
		yield return new WaitForSeconds(1f);
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.2f);
		hash.Add("y", 14f);
		hash.Add("islocal", true);
		hash.Add("looptype", iTween.LoopType.pingPong);
		iTween.MoveTo(charaImg.gameObject, hash);
	}

	/// <summary>
	/// 跳ねているのを止める
	/// </summary>
	public void StopJump () {
		// Stopping the coroutine as well means a call during the 1 s wait prevents the bounce from
		// starting. The image is then put back at local y 0.
		StopCoroutine("JumpVictory");
		iTween.Stop(charaImg.gameObject);
		charaImg.transform.localPosition = new Vector2(charaImg.transform.localPosition.x, 0f);
	}

	/// <summary>
	/// 負ける
	/// </summary>
	public void Lose () {
		StopAttack();
		SetSprite(spriteLose);
	}

	// 攻撃をやめて元の位置へ
	private void StopAttack () {
		action = CHARA_ACTION.STOP2;
		// Stopping the coroutine and this object's tweens cancels a dash midway, before the 0.2 s
		// return to the start.
		StopCoroutine("AttackAnimation");
		iTween.Stop(gameObject);
		MoveX(startPosition.x, 0.2f);
	}

	/// <summary>
	/// アクション画面の初期位置に戻る
	/// </summary>
	public void ResetPosition () {
		// Coroutines and tweens are stopped before the position and scale are set, so nothing
		// moves the character after the reset.
		StopAllCoroutines();
		iTween.Stop(gameObject);
		StopJump();
		transform.localPosition = startPosition;
		transform.localScale = Vector3.one;
		ChangeStatus(CHARA_ACTION.STOP2);
	}

	private void MoveX (float x, float time) {
		Hashtable hash = new Hashtable();
		hash.Add("x", x);
		hash.Add("time", time);
		// islocal makes the target local to the parent, matching startPosition, which Awake read
		// from localPosition.
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		iTween.MoveTo(gameObject, hash);
	}

	private void SetSprite (Sprite sprite) {
		charaImg.sprite = sprite;
	}
}
