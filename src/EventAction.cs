/*
 * Drives the adventure mini character: it loads the active girl's sprites, runs a small state
 * machine in Update, and does all movement with iTween. Callers change state through ChangeStat,
 * WalkChara, StopChara, Victory and Lose. Update animates only in WALK and ATTACK, and shows a
 * standing frame in STOP. An attack is a chain: AttackAnimation dashes forward, then iTween calls
 * Attack by name to show the hit and move back. Victory and Lose stop any tween, return to the
 * waiting spot and switch to a fixed pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventAction : MonoBehaviour
{
    public enum STAT
    {
        STOP,
        WALK,
        ATTACK,
        DOWN,
        VICTORY,
        LOSE,
        TREASURE
    }

    // 攻撃するキャラの位置
    private float[] attackCharaPosiX = new float[] { -100, -30};

    /// <summary>
    /// Stage start in local coordinates. ResetPosition places the character here, and
    /// MoveStartPosition walks back to this x.
    /// </summary>
    private Vector2 startPosition = new Vector2(-103.2f,-44.2f);

    public GameObject effectPrefs;
 
    // 自分のステータス
    private STAT status;

    // ミニキャラ表示用
    public Image charaImg;

    private const string MINI_CHARA_RESORCE_PATH = "MiniChara/Adventure/";
    // 移動
    private const string DASH = "_b_07";
    // 攻撃
    private const string ATTACK = "_b_15";
    // 勝利
    private const string VICTORY = "_b_01";
    // 敗北
    private const string LOSE = "_b_02";

    private Sprite spriteDash;
    private Sprite spriteAttack;
    private Sprite spriteBack;
    private Sprite spriteVictory;
    private Sprite spriteLose;

    // 歩く
    private readonly string[] WALK = new string[]{"_b_08","_b_09","_b_10","_b_11" };
    private Sprite[] spriteWalk = new Sprite[4];

    // キャラの序数
    private string girlStep;

    // スプライト制御用
    private float attackTimer;
    /// <summary>
    /// Seconds between strikes while in ATTACK.
    /// </summary>
    private float attackTime = 1f;
    private float walkTimer;
    /// <summary>
    /// Seconds per walk frame, so a full four-frame walk cycle takes 0.8 seconds.
    /// </summary>
    private float walkTime = 0.2f;

    // 足フラグ
    private int walkFrame;

    private GameData gameData;

    private void Start()
    {
        // Must come before InitSprite, which reads the active girl from GameData.
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        InitSprite();
        walkTimer = 0f;
    }

    private void InitSprite()
    {
        // 序数の文字列化
        girlStep = gameData.activeGirl.step.ToString("00");
        // スプライト初期化
        for (int i = 0; i < spriteWalk.Length; i++)
        {
            // Paths join the folder, the two-digit step and a suffix. A step of 3 becomes "03",
            // giving "MiniChara/Adventure/03_b_08" for the first walk frame.
            spriteWalk[i] = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + WALK[i]);
        }
        spriteDash = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + DASH);
        spriteAttack = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + ATTACK);
        // Loads the same image as spriteWalk[0].
        spriteBack = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + WALK[0]);
        spriteVictory = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + VICTORY);
        spriteLose = Resources.Load<Sprite>(MINI_CHARA_RESORCE_PATH + girlStep + LOSE);
    }

    /// <summary>
    /// ステータスを変更する
    /// </summary>
    /// <param name="argStat">設定したいステータス</param>
    public void ChangeStat(STAT argStat)
    {
        status = argStat;
    }

    void Update()
    {
        switch (status)
        {
            case STAT.ATTACK:
                //敵に攻撃する
                attackTimer += Time.deltaTime;
                // One strike per attackTime. The dash, hit and return take about 0.5 seconds in
                // total, so they finish inside the one-second gap.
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
                    // Wraps after the last index: 3 goes to 4 and resets to 0, so frames run 1, 2,
                    // 3, 0 and so on.
                    walkFrame++;
                    if (walkFrame >= spriteWalk.Length)
                    {
                        walkFrame = 0;
                    }
                    SetSprite(spriteWalk[walkFrame]);
                }
                break;
        }

        //勝手に止まっている場合は初期位置でとめる
        if (status == STAT.STOP)
        {
            // Set again on every frame while stopped, so STOP always shows standing frame 1.
            SetSprite(spriteWalk[1]);
        }
    }

    /// <summary>
    /// この位置が初期位置です
    /// </summary>
    public void ResetPosition()
    {
        transform.localPosition = startPosition;
        SetSprite(spriteWalk[0]);
        walkTimer = 0f;
        attackTimer = 0f;
    }

    /// <summary>
    /// 右端の攻撃側の位置です
    /// </summary>
    public void MoveStartPoint()
    {
        SetSprite(spriteBack);
        // Any running tween is stopped first, so a dash or return cannot fight this move.
        iTween.Stop(gameObject);
        Hashtable hash = new Hashtable();
        hash.Add("x", attackCharaPosiX[0]);
        hash.Add("time", 0.5f);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("islocal", true);
        iTween.MoveTo(gameObject, hash);
    }

    /// <summary>
    /// 攻撃アニメーション
    /// </summary>
    private void AttackAnimation()
    {
        SetSprite(spriteDash);
        Hashtable hash = new Hashtable();
        hash.Add("x", attackCharaPosiX[1]);
        hash.Add("time", 0.1f);
        // When the 0.1-second dash ends, iTween calls "Attack" on this object by name; renaming
        // that method breaks the chain.
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "Attack");
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("islocal", true);
        iTween.MoveTo(gameObject, hash);
    }

    // 攻撃をストップする
    public void StopChara()
    {
        status = STAT.STOP;
    }

    /// <summary>
    /// 勝利する
    /// </summary>
    public void Victory()
    {
        status = STAT.VICTORY;
        iTween.Stop(gameObject);
        MoveStartPoint();
        attackTimer = 0f;
        // Started by name, so the string must match the method name.
        StartCoroutine("PauseVictory");
    }

    /// <summary>
    /// 何秒か止まって画像の変更
    /// </summary>
    /// <returns></returns>
    IEnumerator PauseVictory()
    {
        SetSprite(spriteVictory);
        yield return new WaitForSeconds(1f);

        // 最後に跳ねさせる
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.2f);
        hash.Add("y", 14f);
        hash.Add("islocal", true);
        // The ping-pong loop bounces the image child, not the root, and runs until StopJump stops
        // it.
        hash.Add("looptype",iTween.LoopType.pingPong);
        iTween.MoveTo(charaImg.gameObject, hash);
    }

    /// <summary>
    /// 跳ねているのを止める
    /// </summary>
    public void StopJump()
    {
        iTween.Stop(charaImg.gameObject);
        // Keeps x and puts the image back at local y 0.
        charaImg.gameObject.transform.localPosition = new Vector2(charaImg.gameObject.transform.localPosition.x, 0f);
    }

    /// <summary>
    /// 歩く
    /// </summary>
    public void WalkChara()
    {
        status = STAT.WALK;
    }

    /// <summary>
    /// 負ける
    /// </summary>
    public void Lose()
    {
        status = STAT.LOSE;
        iTween.Stop(gameObject);
        MoveStartPoint();
        StartCoroutine("PauseLose");
    }

    IEnumerator PauseLose()
    {
        SetSprite(spriteLose);
        yield return new WaitForSeconds(1f);
    }

    private IEnumerator Attack()
    {
        // 攻撃モーションだけ止める
        yield return new WaitForSeconds(0.1f);
        // 攻撃している画像へ
        SetSprite(spriteAttack);
        // SE
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.ADV_ATTACK, 0.7f);
        
        // The effect is parented to the object named "actionSet" without keeping its world
        // position, then scaled and placed in that parent's local space.
        GameObject effect = Instantiate(effectPrefs, GameObject.Find("actionSet").transform, false);
        effect.transform.localScale = new Vector3(100f, 100f, 1f);
        effect.transform.localPosition = new Vector2(0,-56);

        yield return new WaitForSeconds(0.1f);
        // もとの歩く画像に戻っておく
        SetSprite(spriteBack);

        // 攻撃側の初期位置に戻る
        Hashtable hash = new Hashtable();
        hash.Add("x", attackCharaPosiX[0]);
        hash.Add("time", 0.2f);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("islocal", true);
        iTween.MoveTo(gameObject, hash);
    }

    /// <summary>
    /// ステージの初期位置に戻る
    /// </summary>
    public void MoveStartPosition()
    {
        Hashtable hash = new Hashtable();
        hash.Add("x", startPosition.x);
        hash.Add("time", 2f);
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("oncompletetarget", gameObject);
        // When the two-second walk back ends, iTween calls StopChara, so the state becomes STOP
        // and Update shows the standing frame.
        hash.Add("oncomplete", "StopChara");
        iTween.MoveTo(gameObject, hash);
    }

    private void SetSprite(Sprite sprite)
    {
        charaImg.sprite = sprite;
        // Resizes the image to each sprite's own size, since frames can differ.
        charaImg.SetNativeSize();
    }
}
