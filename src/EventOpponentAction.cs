/*
 * Animates an Image-based mini character with a small state machine. SetMiniChara loads the pose
 * sprites. Callers then switch the status through ChangeStat, WalkChara, Victory or Lose, and
 * Update animates only the WALK and ATTACK states on timers. Movement uses iTween tweens on this
 * object's local x, and a tween reports back by message name ("StopChara", "Attack"). An attack
 * lunges to attackCharaPosiX[1] and returns to attackCharaPosiX[0]; Victory and Lose stop any
 * running tween before sending the character home.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武闘会の対戦相手（"opponent"）。EventActionの左右反対の動きをする。
/// </summary>
public class EventOpponentAction : MonoBehaviour
{
	public enum STAT
	{
		STOP,
		WALK,
		ATTACK,
		VICTORY,
		LOSE
	}

	// 攻撃するキャラの位置
	private float[] attackCharaPosiX = new float[] { 100, 30 };

	private Vector2 startPosition = new Vector2(103.2f, -44.2f);

	// 自分のステータス
	private STAT status;

	// ミニキャラ表示用
	public Image charaImg;

	private const string MINI_CHARA_RESORCE_PATH = "MiniChara/Opponent/";
	// 移動
	private const string DASH = "_b_07";
	// 攻撃
	private const string ATTACK = "_b_15";
	// 勝利
	private const string VICTORY = "_b_01";
	// 敗北
	private const string LOSE = "_b_02";
	// 歩く
	private readonly string[] WALK = new string[] { "_b_08", "_b_09", "_b_10", "_b_11" };

	private Sprite spriteDash;
	private Sprite spriteAttack;
	private Sprite spriteVictory;
	private Sprite spriteLose;
	/// <summary>
	/// Four slots, indexed in step with WALK; index 1 is the standing pose shown after loading and
	/// after StopChara.
	/// </summary>
	private Sprite[] spriteWalk = new Sprite[4];

	// スプライト制御用
	private float attackTimer;
	/// <summary>
	/// Seconds between attack cycles. One cycle (0.1 s lunge, two 0.1 s waits, 0.2 s return) takes
	/// about 0.5 s, so it ends before the next one starts.
	/// </summary>
	private float attackTime = 1f;
	private float walkTimer;
	private float walkTime = 0.2f;

	// 足フラグ
	private int walkFrame;

	/// <summary>
	/// 相手の見た目（番号）を設定する
	/// </summary>
	public void SetMiniChara(string charaNo)
	{
		// Each sprite is loaded from Resources by prefix, number and suffix; a missing asset
		// leaves that slot null.
		for (int i = 0; i < spriteWalk.Length; i++)
		{
			spriteWalk[i] = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + charaNo + WALK[i]);
		}
		spriteDash = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + charaNo + DASH);
		spriteAttack = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + charaNo + ATTACK);
		spriteVictory = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + charaNo + VICTORY);
		spriteLose = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + charaNo + LOSE);
		SetSprite(spriteWalk[1]);
	}

	/// <summary>
	/// ステータスを変更する
	/// </summary>
	public void ChangeStat(STAT argStat)
	{
		status = argStat;
	}

	void Update()
	{
		switch (status)
		{
			case STAT.ATTACK:
				attackTimer += Time.deltaTime;
				// attackTimer keeps its value when the status changes, so the first attack after
				// entering ATTACK can come early if time was left over.
				if (attackTimer >= attackTime)
				{
					attackTimer = 0;
					AttackAnimation();
				}
				break;
			case STAT.WALK:
				walkTimer += Time.deltaTime;
				if (walkTimer >= walkTime)
				{
					walkTimer = 0;
					walkFrame++;
					// walkFrame cycles 0,1,2,3,0 with one step every 0.2 s, so a full walk loop
					// takes 0.8 s.
					if (walkFrame >= spriteWalk.Length)
					{
						walkFrame = 0;
					}
					SetSprite(spriteWalk[walkFrame]);
				}
				break;
		}
	}

	/// <summary>
	/// 歩く
	/// </summary>
	public void WalkChara()
	{
		status = STAT.WALK;
	}

	/// <summary>
	/// ステージの初期位置に歩いていく
	/// </summary>
	public void MoveStartPosition()
	{
		// This only moves the object. The walk animation runs only while status is WALK, which is
		// set separately through WalkChara or ChangeStat. When the 2 s tween ends, StopChara
		// stands the character still.
		Hashtable hash = new Hashtable();
		hash.Add("x", startPosition.x);
		hash.Add("time", 2f);
		hash.Add("islocal", true);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("oncompletetarget", gameObject);
		hash.Add("oncomplete", "StopChara");
		iTween.MoveTo(gameObject, hash);
	}

	public void StopChara()
	{
		status = STAT.STOP;
		SetSprite(spriteWalk[1]);
	}

	/// <summary>
	/// 攻撃アニメーション（左へ踏み込んで戻る）
	/// </summary>
	private void AttackAnimation()
	{
		SetSprite(spriteDash);
		Hashtable hash = new Hashtable();
		// The dash pose is shown while the character moves to x 30 in 0.1 s; the tween then sends
		// "Attack" to this object.
		hash.Add("x", attackCharaPosiX[1]);
		hash.Add("time", 0.1f);
		hash.Add("oncompletetarget", gameObject);
		hash.Add("oncomplete", "Attack");
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
		iTween.MoveTo(gameObject, hash);
	}

	private IEnumerator Attack()
	{
		yield return new WaitForSeconds(0.1f);
		SetSprite(spriteAttack);
		yield return new WaitForSeconds(0.1f);
		SetSprite(spriteWalk[0]);
		MoveAttackPoint(0.2f);
	}

	// 攻撃側の位置に戻る
	private void MoveAttackPoint(float time)
	{
		Hashtable hash = new Hashtable();
		hash.Add("x", attackCharaPosiX[0]);
		hash.Add("time", time);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("islocal", true);
		iTween.MoveTo(gameObject, hash);
	}

	/// <summary>
	/// 勝利する
	/// </summary>
	public void Victory()
	{
		status = STAT.VICTORY;
		// Stopping tweens first keeps a lunge in progress from finishing and sending "Attack"
		// after the result pose is set.
		iTween.Stop(gameObject);
		MoveAttackPoint(0.5f);
		SetSprite(spriteVictory);
	}

	/// <summary>
	/// 負ける
	/// </summary>
	public void Lose()
	{
		status = STAT.LOSE;
		iTween.Stop(gameObject);
		MoveAttackPoint(0.5f);
		SetSprite(spriteLose);
	}

	private void SetSprite(Sprite sprite)
	{
		charaImg.sprite = sprite;
		// Poses differ in size, so the Image is resized to each new sprite.
		charaImg.SetNativeSize();
	}
}
