/*
 * Runs an on-screen character portrait. Start gathers the tap and face rows for the girl's current
 * step, loads the costume body, fades the body and face in and sets the resting face. A head, bust
 * or other tap picks a random tap row for that body area; through ChangeFace and ViewMessage it
 * shows that row's face and line for three seconds, may play a voice and may adjust affection.
 * Update triggers similar random face changes every 20 to 50 seconds. actionFlg lets one such
 * action run at a time, and album mode, set by SetCharaNo before Start, shows a fixed character
 * with taps and auto changes off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// 台詞とともにもタップできるように改修するクラス
/// タップなど、ゲーム進行に応じて任意のタイミングで表情を変えられるように改修するもの
/// 基本的に、表情差分を変えるために作られたクラス

public class CharactorTap : MonoBehaviour
{
    //インスペクタからcsvファイルを入れる
    public CharaTapData tapData;
    /// <summary>
    /// Both assets' rows carry a step, and only rows matching the girl's step at Start are used.
    /// </summary>
    public CharaFaceData faceData;

    // 表情変化時間
    private float[] faceChangeTimer = new float[] { 20f, 50f };
    /// <summary>
    /// Seconds to wait before the next automatic face change, redrawn between the two
    /// faceChangeTimer bounds after each change.
    /// </summary>
    private float randomFaceChangeTime;

    // 各個人のデータを抜く
    SaveData.GirlsData girl;

    // 表情差分を適用する箇所を入れるリスト
    public Image charactorBaseBody;
    public Image charactorBaseFace;

    //行動用
    public Button[] anyButton;

    // UIManager
    UIManager ui;

    // GameData
    GameData gameData;

    // VoiceManager
    VoiceManager voice;

    // タップ時の時間計測用
    private float changeTime = 3f;
    /// <summary>
    /// Serves both as the voice probability for taps and as the affection-gain threshold in
    /// ProcHartUpDown.
    /// </summary>
    private const int TAP_PROBABILITY = 40;
    private const int AUTO_PROBABILITY = 50;

    // 各個人のステップを拾いやすくするため
    private int girlStep;

    // メッセージを表示するためのプレハブ
    public GameObject charaMessagePref;

    //自動で表情チェンジするか

    private bool actionFlg;
    /// <summary>
    /// Automatic face changes run only while this is true; SetCharaNo turns it off.
    /// </summary>
    private bool autoFaceChange;
    private bool albumFlg;

    /// <summary>
    /// Seconds since the last automatic change check, reset once it passes randomFaceChangeTime.
    /// </summary>
    float timer;

    ArrayList tapDatas;
    ArrayList faceDatas;

    /// <summary>
    /// 99 means no album character, so face sprites are built from the girl's step instead of
    /// charaNo.
    /// </summary>
    private int charaNo = 99;
    private int costumeNo;

    void Awake()
    {
        // 親子付け処理
        this.gameObject.transform.SetParent(GameObject.Find("CharactorSet").transform, false);

        ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>();

        // デフォルト値
        autoFaceChange = true;
        albumFlg = false;

    }

    /// <summary>
    /// アルバム画面呼び出し用
    /// </summary>
    /// <param name="no"></param>
    public void SetCharaNo(int no, int cosNo)
    {
        // Must be called after Instantiate but before Start runs, because Start reads albumFlg,
        // charaNo and costumeNo to choose the costume. Taps are ignored from then on because
        // albumFlg is set.
        charaNo = no;
        costumeNo = cosNo;
        autoFaceChange = false;
        albumFlg = true;

        charactorBaseFace.sprite = Resources.Load<Sprite>(Constant.CHARA_GRAPHIC_FACE + charaNo + "_0");
    }

    void Start()
    {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        girl = gameData.activeGirl;
        voice = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<VoiceManager>();

        // Random.Range with floats may return either bound, so the first automatic change comes 20
        // to 50 seconds in.
        randomFaceChangeTime = UnityEngine.Random.Range(faceChangeTimer[0], faceChangeTimer[1]);

        // Both filters read girl, so they run only after it is taken from GameData above.
        SetNowStepTapData();
        SetNowStepFaceData();

        if (albumFlg)
        {
            ChangeCostume(charaNo, costumeNo);
        }
        else
        {
            // Outside album mode, the girl's step doubles as the character index and GameData
            // supplies the costume.
            ChangeCostume(girlStep, gameData.costumeNo);
        }

        // iTween drives a value from 0 to 1 over 0.4 seconds, calling FadeChara on each update and
        // InitChara on this object when done.
        Hashtable hash = new Hashtable();
        hash.Add("from", 0F);
        hash.Add("to", 1F);
        hash.Add("time", 0.4f);
        hash.Add("onupdate", "FadeChara");
        hash.Add("oncompletetarget", this.gameObject);
        hash.Add("oncomplete", "InitChara");
        iTween.ValueTo(this.gameObject, hash);

        ChangeBaseFace();
    }

    /// <summary>
    /// α値適用用
    /// </summary>
    /// <param name="value"></param>
    public void FadeChara(float value)
    {
        charactorBaseBody.color = new Color(1, 1, 1, value);
        charactorBaseFace.color = new Color(1, 1, 1, value);
    }

    /// <summary>
    /// フェードイン完了時の名前設定
    /// </summary>
    private void InitChara()
    {
        // The object carries the name chara only once the fade-in has finished.
        this.gameObject.name = "chara";
    }

    /// <summary>
    /// フェードアウト開始
    /// </summary>
    public void FadeOutChara()
    {
        // Buttons are disabled first so no tap can start an action during the 0.4-second fade to
        // zero; after the fade, VanishChara destroys the object.
        for (int i = 0; i < anyButton.Length; i++)
        {
            anyButton[i].enabled = false;
        }

        Hashtable hash = new Hashtable();
        hash.Add("from", 1F);
        hash.Add("to", 0F);
        hash.Add("time", 0.4f);
        hash.Add("onupdate", "FadeChara");
        hash.Add("oncompletetarget", this.gameObject);
        hash.Add("oncomplete", "VanishChara");
        iTween.ValueTo(this.gameObject, hash);
    }

    /// <summary>
    /// フェードアウト完了時の削除
    /// </summary>
    private void VanishChara()
    {
        Destroy(this.gameObject);
    }

    //今回使うstepを検索
    public void SetNowStepTapData()
    {
        // Keeps, in sheet order, the tap rows of sheets[0] whose step equals the girl's step, and
        // refreshes girlStep as well.
        tapDatas = new ArrayList();
        girlStep = girl.step;
        for (int i = 0; i < tapData.sheets[0].list.Count; i++)
        {
            if (tapData.sheets[0].list[i].step == girlStep)
            {
                tapDatas.Add(tapData.sheets[0].list[i]);
            }
        }
    }

    //今回使うstepを検索
    public void SetNowStepFaceData()
    {
        // Applies the same filter as SetNowStepTapData to the face sheet; Update picks from this
        // list.
        faceDatas = new ArrayList();
        girlStep = girl.step;
        for (int i = 0; i < faceData.sheets[0].list.Count; i++)
        {
            if (faceData.sheets[0].list[i].step == girlStep)
            {
                faceDatas.Add(faceData.sheets[0].list[i]);
            }
        }
    }

    /// <summary>
    /// 頭を触った。
    /// </summary>
    public void TapHead()
    {
        // Ignored in album mode or while a face change is still running. The flag is set here and
        // is cleared by ChangeFace four seconds later.
        if (actionFlg || albumFlg)
        {
            return;
        }
        actionFlg = true;

        ArrayList csvDatas = new ArrayList();

        for (int i = 0; i < tapDatas.Count; i++)
        {
            var data = (CharaTapData.Param)tapDatas[i];

            if (data.place == 0)
            {
                csvDatas.Add(data);
            }
        }

        // Picks one place-0 row with equal chance. At least one place-0 row must exist for the
        // current step, or the index is out of range.
        var csvData = (CharaTapData.Param)csvDatas[UnityEngine.Random.Range(0, csvDatas.Count)];

        StartCoroutine("ChangeFace", csvData.face);
        StartCoroutine("ViewMessage", csvData.message);

        // The face number doubles as the voice type.
        PlayVoice(csvData.face, TAP_PROBABILITY);

        // loveflg 1 may raise affection and 2 may lower it; any other value leaves it alone.
        if (csvData.loveflg == 1)
        {
            ProcHartUpDown(0);
        }
        if (csvData.loveflg == 2)
        {
            ProcHartUpDown(1);
        }
    }

    /// <summary>
    /// 胸を触った。
    /// </summary>
    public void TapBust()
    {
        // Same flow as TapHead, limited to rows with place 1.
        if (actionFlg || albumFlg)
        {
            return;
        }
        actionFlg = true;

        ArrayList csvDatas = new ArrayList();

        for (int i = 0; i < tapDatas.Count; i++)
        {
            var data = (CharaTapData.Param)tapDatas[i];

            if (data.place == 1)
            {
                csvDatas.Add(data);
            }
        }

        var csvData = (CharaTapData.Param)csvDatas[UnityEngine.Random.Range(0, csvDatas.Count)];

        StartCoroutine("ChangeFace", csvData.face);
        StartCoroutine("ViewMessage", csvData.message);

        PlayVoice(csvData.face, TAP_PROBABILITY);

        if (csvData.loveflg == 1)
        {
            ProcHartUpDown(0);
        }
        if (csvData.loveflg == 2)
        {
            ProcHartUpDown(1);
        }
    }

    /// <summary>
    /// その他を触った。
    /// </summary>
    public void TapOther()
    {
        // Same flow as TapHead, limited to rows with place 2.
        if (actionFlg || albumFlg)
        {
            return;
        }
        actionFlg = true;

        ArrayList csvDatas = new ArrayList();

        for (int i = 0; i < tapDatas.Count; i++)
        {
            var data = (CharaTapData.Param)tapDatas[i];

            if (data.place == 2)
            {
                csvDatas.Add(data);
            }
        }

        var csvData = (CharaTapData.Param)csvDatas[UnityEngine.Random.Range(0, csvDatas.Count)];

        StartCoroutine("ChangeFace", csvData.face);
        StartCoroutine("ViewMessage", csvData.message);

        PlayVoice(csvData.face, TAP_PROBABILITY);

        if (csvData.loveflg == 1)
        {
            ProcHartUpDown(0);
        }
        if (csvData.loveflg == 2)
        {
            ProcHartUpDown(1);
        }
    }

    /// <summary>
    /// 台詞を表示させる処理
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private IEnumerator ViewMessage(string message)
    {
        // メッセージセットを表示、三秒後にフェードアウト
        GameObject messageSet = Instantiate(charaMessagePref);
        // Shows the message prefab under CharactorSet and keeps it for three seconds. It then
        // fades its background and text out over 0.5 seconds and removes it through VanishMessage.
        messageSet.name = "MessageSet";
        messageSet.transform.SetParent(GameObject.Find("CharactorSet").transform, false);
        messageSet.transform.Find("msgText").GetComponent<Text>().text = message; //台詞の表示

        yield return new WaitForSeconds(3.0f);

        Hashtable hash = new Hashtable();
        hash.Add("from", 1F);
        hash.Add("to", 0F);
        hash.Add("time", 0.5f);
        hash.Add("onupdate", "FadeMessage");
        hash.Add("oncompletetarget", this.gameObject);
        hash.Add("oncomplete", "VanishMessage");
        iTween.ValueTo(this.gameObject, hash);
    }

    /// <summary>
    /// The background fades as black and the text as white, both by the same alpha; each part is
    /// found by name on every update.
    /// </summary>
    private void FadeMessage(float value)
    {
        GameObject.Find("msgBg").GetComponent<Image>().color = new Color(0, 0, 0, value);
        GameObject.Find("msgText").GetComponent<Text>().color = new Color(1, 1, 1, value);
    }

    private void VanishMessage()
    {
        // Destroys every object tagged MessageSet, not only the one this call created.
        GameObject[] messageSets = GameObject.FindGameObjectsWithTag("MessageSet");

        foreach (GameObject messageSet in messageSets)
        {
            Destroy(messageSet);
        }
    }

    /// <summary>
    /// 表情差分を別途書いたスクリプトに引き渡す処理
    /// </summary>
    /// <param name="faceNo"></param>
    /// <returns></returns>
    private IEnumerator ChangeFace(int faceNo)
    {     
        // Set again here so that AlbumChangeFace, which skips the tap checks, also blocks new
        // actions. The flag stays on for three seconds with the new face, plus one second after
        // the resting face returns.
        actionFlg = true;

        if(charaNo == 99)
        {
            // The path is the face prefix, the character index, an underscore and the face number;
            // with girlStep 3 and faceNo 2 it ends in 3_2.
            charactorBaseFace.sprite = Resources.Load<Sprite>(Constant.CHARA_GRAPHIC_FACE + girlStep + "_" + faceNo);
        }
        else
        {
            charactorBaseFace.sprite = Resources.Load<Sprite>(Constant.CHARA_GRAPHIC_FACE + charaNo + "_" + faceNo);
        }

        yield return new WaitForSeconds(3.0f);

        // アクション終了、全てが止まるフラグを解除。
        ChangeBaseFace();

        yield return new WaitForSeconds(1.0f);
        actionFlg = false;
    }

    //時間経過で表情変化
    private void Update()
    {
        // The timer advances only while the adventure tutorial flag is off and automatic changes
        // are enabled.
        if (GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().saveData.tutoFlg_adv == false && autoFaceChange)
        {
            timer += Time.deltaTime;

            if (randomFaceChangeTime < timer)
            {
                // The timer resets even when an action is running. The interval is then not
                // redrawn, so the next try waits a full interval more.
                timer = 0;

                if (actionFlg || albumFlg)
                {
                    return;
                }

                // Every face row for the step is a candidate here, and at least one must exist.
                randomFaceChangeTime = UnityEngine.Random.Range(faceChangeTimer[0], faceChangeTimer[1]);

                ArrayList csvDatas = new ArrayList();

                for (int i = 0; i < faceDatas.Count; i++)
                {
                    var data = (CharaFaceData.Param)faceDatas[i];
                    csvDatas.Add(data);
                }

                var csvData = (CharaFaceData.Param)csvDatas[UnityEngine.Random.Range(0, csvDatas.Count)];

                StartCoroutine("ChangeFace", csvData.face);
                StartCoroutine("ViewMessage", csvData.message);

                // Automatic changes pass voice type 0 whatever face was picked, with probability
                // 50.
                PlayVoice(0, AUTO_PROBABILITY);

            }
        }
    }

    /// <summary>
    /// 好感度調整を行う処理
    /// </summary>
    /// <param name="type"></param>
    private void ProcHartUpDown(int type)
    {
        // Random.Range with ints excludes the upper bound, so random is 0 to 100. A gain of 1
        // happens on 0 to 40, which is 41 of 101 values, and a loss of 2 on 0 to 60, which is 61
        // of 101.
        if (type == 0)
        {
            // 0～100の内ランダムに値を抽出する。
            int random = UnityEngine.Random.Range(0, 101);

            // 確率判定
            if (random <= TAP_PROBABILITY)
            {
                ui.ActionAddHart(1);
            }
        }
        else
        {
            // 0～100の内ランダムに値を抽出する。
            int random = UnityEngine.Random.Range(0, 101);

            // 確率判定
            if (random <= 60)
            {
                ui.ActionAddHart(-2);
            }
        }
    }

    /// <summary>
    /// 基本表情に戻す処理
    /// </summary>
    public void ChangeBaseFace()
    {
        // Outside album mode, the resting face is face 5 once fatigue reaches DANGER_FATIGUE and
        // face 0 otherwise; an album character rests on face 0.
        if (charaNo == 99)
        {
            if (girl.fatigue >= Constant.DANGER_FATIGUE)
            {
                charactorBaseFace.sprite = Resources.Load<Sprite>(Constant.CHARA_GRAPHIC_FACE + girlStep + "_5");
            }
            else
            {
                charactorBaseFace.sprite = Resources.Load<Sprite>(Constant.CHARA_GRAPHIC_FACE + girlStep + "_0");
            }
        }
        else
        {
            charactorBaseFace.sprite = Resources.Load<Sprite>(Constant.CHARA_GRAPHIC_FACE + charaNo + "_0");
        }
    }


    /// <summary>
    /// アルバム画面用処理
    /// </summary>
    public void AlbumChangeFace(int faceNo)
    {
        // Not gated by albumFlg or actionFlg, so the album screen can change faces; ChangeFace
        // then holds actionFlg until it ends.
        StartCoroutine("ChangeFace", faceNo);
    }


    /// <summary>
    /// 服を着替える
    /// </summary>
    public void ChangeCostume(int step, int cosNo)
    {
        // Runs as a coroutine because a downloaded costume is read from disk without blocking.
        StartCoroutine(ChangeCostumeProc(step, cosNo));
    }


    /// <summary>
    /// Both cases take the image name from COSTUME_IMG_NAME[step, cosNo]. Costume 0 loads the body
    /// from Resources. Any other costume loads that name plus .png from the download folder under
    /// persistentDataPath through a file URL and waits for it; if that file is absent, the current
    /// body sprite stays.
    /// </summary>
    private IEnumerator ChangeCostumeProc(int step, int cosNo)
    {
        //----------体型グラフィックの読み込み----------
        string path = Constant.CHARACTOR_BODY_PATH + Constant.COSTUME_IMG_NAME[step, cosNo];

        //----------体型グラフィックの設定----------
        if (cosNo == 0)
        {
            // デフォルトの場合
            charactorBaseBody.sprite = Resources.Load<Sprite>(path);
        }
        else
        {
            // ダウンロード済みの場合
            path = "file://" + Application.persistentDataPath + "/download/";
            if (File.Exists(Application.persistentDataPath + "/download/" + Constant.COSTUME_IMG_NAME[step, cosNo] + ".png"))
            {
                WWW www = new WWW(path + Constant.COSTUME_IMG_NAME[step, cosNo] + ".png");
                while (!www.isDone) yield return null;

                Texture2D tex2D = www.textureNonReadable;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                Sprite texture_sprite = Sprite.Create(tex2D, new Rect(0, 0, tex2D.width, tex2D.height), Vector2.zero);

                charactorBaseBody.sprite = texture_sprite;
            }
        }
    }


    /// <summary>
    /// 台詞ボイス再生
    /// </summary>
    /// <param name="voiceType"></param>
    /// <param name="probability"></param>
    private void PlayVoice(int voiceType, int probability)
    {
        // メインスケジュール
        if (GameObject.Find(Constant.GO_MAIN_SCHEDULE_WINDOW))
        {
            return;
        }

        // スケジュール実行中には鳴かない
        if (GameObject.Find("ScheduleProc"))
        {
            return;
        }

        // スケジュール実行結果中には鳴かない
        if (GameObject.Find("ScheduleResult"))
        {
            return;
        }

        // メインステータス
        if (GameObject.Find(Constant.GO_MAIN_STATUS_WINDOW))
        {
            return;
        }

        // メインアドベンチャー
        if (GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW))
        {
            return;
        }

        // アドベンチャー実行結果中には鳴かない
        if (GameObject.Find(Constant.GO_ADV_PROC_WINDOW))
        {
            return;
        }

        // メインアルバム
        if (GameObject.Find(Constant.GO_MAIN_ALBUM_WINDOW))
        {
            return;
        }

        // アルバム詳細
        if (GameObject.Find(Constant.GO_ALBUM_DETAIL_WINDOW))
        {
            return;
        }

        // アルバムEDリプレイ
        if (GameObject.Find(Constant.GO_ALBUM_ENDING_WINDOW))
        {
            return;
        }

        // アルバムアイテムリスト
        if (GameObject.Find(Constant.GO_ALBUM_ITEM_WINDOW))
        {
            return;
        }

        // アイテム画面では鳴かない
        if (GameObject.Find(Constant.GO_MAIN_ITEM_WINDOW))
        {
            return;
        }

        // アイテムショップ中も鳴かない
        if (GameObject.Find(Constant.GO_MAIN_SHOP_WINDOW))
        {
            return;
        }

        // 外食選択中は鳴かない
        if (GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW))
        {
            return;
        }

        // 外食中は鳴かない
        if (GameObject.Find(Constant.GO_MAIN_KAKINSHOP_WINDOW))
        {
            return;
        }

        // 外食改築中は鳴かない
        if (GameObject.Find(Constant.GO_MAIN_KAKINREFORM_WINDOW))
        {
            return;
        }

        // 外食装備中は鳴かない
        if (GameObject.Find(Constant.GO_MAIN_KAKINCLOTHES_WINDOW))
        {
            return;
        }

        // チュートリアルイベント中
        if (GameObject.FindGameObjectWithTag("Tutorial"))
        {
            return;
        }

        // イベント中
        if (GameObject.FindGameObjectWithTag("Event"))
        {
            return;
        }

        // イベント戦闘中
        if (GameObject.FindGameObjectWithTag("EventBattle"))
        {
            return;
        }

        // イベント(ダンス)中
        if (GameObject.FindGameObjectWithTag("EventDance"))
        {
            return;
        }

        // Reached only when none of the listed windows and none of the Tutorial, Event,
        // EventBattle or EventDance tagged objects exist; GameObject.Find sees active objects
        // only.
        voice.PlayVoice(voiceType, probability);

    }

}
