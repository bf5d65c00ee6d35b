/*
 * Runs the main game scene. Awake and Start find GameData and the UI, spawn the character prefab
 * for the girl's current step, start the tutorial when needed, and set the backgrounds. Every
 * second, Update compares the time since the last adventure with adventureTime, which a coroutine
 * fetches from a server, and it opens the exit window on Escape or Menu. PassTime advances one
 * month. It updates the tutorial, the month display and the adventure party, shows the pre-ending
 * popup, handles birthdays, stage changes and the ending, saves, and refreshes the adventure time,
 * ads and rewards. ChangeCharaStage chooses the next character step from the girl's highest base
 * stat.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    //1秒のサイクルで行う
    private const float TIME_SECOND = 1.0f;

    //時間経過用
    private float timer;

    public bool test;

    //GameSetting取得用
    public GameObject gameObj;

    //チュートリアル用Set
    public GameObject tutorialSet;

    //エンディング用Set
    public GameObject endingSet;

    //エンディング前演出用 
    public GameObject endingBeforeMonth;

    public GameObject startFilter;

    //GameData取得用
    private GameData gameData;

    private UIManager ui;

    private EventController eventController;

    //テスト用
    public GameObject testFilterPref;

    public GameObject toast;

    public GameObject exitWindow;

    public Image mainBack;

    public Image bgBack;

    public bool TestFlg;

    /// <summary>
    /// Starts at the built-in charge time and is replaced only when the server returns a non-empty
    /// value.
    /// </summary>
    private float adventureTime = Constant.ADV_CHARGE_TIME;

    /// <summary>
    /// Limits the first interstitial ad to one showing for the lifetime of this component.
    /// </summary>
    private bool interstitialFlg;

    //ログイン時の処理を行うPrefab
    public GameObject loginBonusSetPref;

    void Awake()
    {

        // Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
        QualitySettings.vSyncCount = 0;

        Application.targetFrameRate = 30;

        if (GoogleAnalytics.instance) {
            GoogleAnalytics.instance.LogScreen("GameMain");
        }

        //ゲームデータの参照を取得
        if (GameObject.FindGameObjectWithTag("GameData") != null)
        {
            gameObj = GameObject.FindGameObjectWithTag("GameData");
        }
        else {
            //ゲームデータがない場合にはTITLEに回帰する。
            //ゲームデータをここで生成させる事も考えたが、Load用のゲームDataはScriptableObjectとして生成したものであり、
            //ビルドしたプログラム上ではNewを行っても生成されない。そのため、わかりやすくするためにもTITLEからゲームを始める時はここを通らない想定で実装する。
            SceneManager.LoadScene("Title");

        }

        ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UIManager>();

        eventController = gameObj.GetComponent<EventController>();
    }

    void Start()
    {
        // Started before gameData is set; until the request ends, adventureTime keeps
        // Constant.ADV_CHARGE_TIME.
        StartCoroutine(GetNetworkAdvTime());

        gameData = gameObj.GetComponent<GameData>();

        // The "TransferAppC" preference is set to 1 only once, on the first start that has a
        // network connection.
        if (PlayerPrefs.GetInt("TransferAppC", 0)==0 && Application.internetReachability != NetworkReachability.NotReachable)
        {
            PlayerPrefs.SetInt("TransferAppC",1);
        }
        //タイトル音停止
        SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN, 0.6f, true);

        //キャラ・UI生成
        Instantiate(Resources.Load(Constant.CHARA_PREFAB + "chara" + gameData.activeGirl.step));


        System.DateTime Now = System.DateTime.Now;

        double hikaku = (Now - gameData.advLastDate).TotalSeconds;

        // If fewer seconds than the charge time have passed since the last adventure, the
        // adventure button starts disabled.
        if (hikaku < Constant.ADV_CHARGE_TIME)
        {

            ChangeBtnAdvToCharge();

        }
        
        gameData.SaveAllData();



        //チュートリアル起動
        if (gameData.saveData.firstFlg)
        {
            GameObject tutorialObj = Instantiate(tutorialSet, GameObject.Find("Set_UI").transform, false);
            tutorialObj.name = "TutorialSet";
        }
        else if (!gameData.saveData.firstFlg && gameData.saveData.tutoFlg_adv)
        {
            GameObject tutorialObj = Instantiate(tutorialSet, GameObject.Find("Set_UI").transform, false);
            tutorialObj.name = "TutorialSet";

            tutorialObj.GetComponent<TutorialManager>().SetTutorialStoryCount(12);
        }

        GameObject.FindGameObjectWithTag("InfoBoard").GetComponent<InfoBoardManager>().CheckNewInfo();

        ChangeBgColor();

        // reformNo indexes Constant.REFORM_BG_IMG_NAME to choose the main background sprite.
        mainBack.sprite = Resources.Load<Sprite>(Constant.REFROM_IMG_PATH + Constant.REFORM_BG_IMG_NAME[gameData.reformNo]);
        
        startFilter.SetActive(true);

        Instantiate(loginBonusSetPref);
    }


    public void FadeStartFilter() {

        Hashtable hash = new Hashtable();
        hash.Add("y", 892f);
        hash.Add("time", 2.0f);
        hash.Add("oncompletetarget", this.gameObject);
        // iTween calls VanishStartFilter by name when the 2-second slide ends, so that method name
        // must stay the same.
        hash.Add("oncomplete", "VanishStartFilter");
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.easeInQuart);
        iTween.MoveTo(startFilter, hash);

    }

    private void VanishStartFilter() {

        Destroy(startFilter);
    }

    //game server 行動時間取得
    IEnumerator GetNetworkAdvTime()
    {

        // Requests the value at Constant.ADV_CHARGE_TIME_DATA and waits until the download
        // completes.
        WWW www = new WWW(Constant.ADV_CHARGE_TIME_DATA);
        yield return www;

        //初期化
        if (!string.IsNullOrEmpty(www.error))
        {

            // On a network error the built-in charge time is kept.
            adventureTime = Constant.ADV_CHARGE_TIME;

            yield break;

        }
        //ネットワーク上なにも設定していない場合は　0　が返ってくる・・・他の手段がみつからないので。。。
        if (www.text == null || www.text.Trim() == string.Empty)
        {

            adventureTime = Constant.ADV_CHARGE_TIME;

        }
        else
        {

            // The body must be a number. float.Parse throws on any other text, which leaves
            // adventureTime unchanged.
            adventureTime =float.Parse(www.text);
        }
    }

    void Update()
    {

        timer = timer + Time.deltaTime;

        // When the timer reaches one second it is set back to 0 rather than reduced by one second.
        // At 30 fps the check runs about every 30 frames, and the extra time past the second is
        // dropped.
        if (timer >= TIME_SECOND)
        {
            //時間のカウントをリセット
            timer = 0;

            //タイマー部分のチェック
            CheckAdventureTimer();

        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {

            // The exit window is found by the name "ExitWindow", which prevents a second one from
            // opening, so the spawned window has to carry that name.
            if (!GameObject.Find("ExitWindow"))
            {
                Instantiate(exitWindow);
            }
        }

    }

    //冒険を使用していた場合は冒険ボタンの処理を回す PVで4月から。。。
    public void ChangeBtnAdvToCharge()
    {
        //ゲームボタンを一式戻した場合、再度ボタン処理をテスト段階で真に戻す。
        ui.SetAdvDiable();
    }



    //冒険タイマーの確認
    private void CheckAdventureTimer()
    {
        System.DateTime Now = System.DateTime.Now;

        double hikaku = (Now - gameData.advLastDate).TotalSeconds;


        // For example, with adventureTime at 3600, an adventure 1000 seconds ago keeps the button
        // disabled and passes the timer 3600.
        if (hikaku >= adventureTime)
        {
            //game enable
            gameData.advAvailableFlg = true;
            // This sets advAvailableFlg to true only. The disabled branch does not set it back to
            // false.
            ui.SetAdvEnable();

        }
        else
        {
            //game disable
            ui.SetAdvDiable();
            ui.SetAdvTimer(adventureTime);

        }

    }

    //ゲームを先に進める
    public void PassTime()
    {
        // The first month that passes ends first-play mode and saves immediately.
        if (gameData.saveData.firstFlg)
        {
            gameData.saveData.firstFlg = false;

            gameData.Save();
        }

        GameObject.FindGameObjectWithTag("AdManager").GetComponent<TapjoyManager>().GetBalance();

        //イベント見たらtutoシーン1フラグを消滅させる。

       

        if (gameData.saveData.tutoFlg_adv && GameObject.Find("Set_UI").transform.Find("TutorialSet"))
        {
            // The running tutorial is replaced with a fresh one that starts at story count 12.
            Destroy(GameObject.Find("Set_UI").transform.Find("TutorialSet").gameObject);

            GameObject tutorialObj = Instantiate(tutorialSet, GameObject.Find("Set_UI").transform, false);
            tutorialObj.name = "TutorialSet";

            tutorialObj.GetComponent<TutorialManager>().SetTutorialStoryCount(12);
        }

        SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN, 0.6f, true);


        //キャラのステータスから主人公態度変更
        ui.AddMonth();

        // Both messages need a receiver on this GameObject. SendMessage logs an error when no
        // receiver exists.
        gameObject.SendMessage("ResetAdventureParty");
        gameObject.SendMessage("MakeAdventureParty");

        // The pre-ending popup and the birthday and growth handling run after the month display
        // update and before the save.
        JudgeEndingBeforeMonth();

        //エンディングまでの成長関連
        GrowupProc();

        GameObject.Find("chara").SendMessage("ChangeBaseFace");

        // Saves after GrowupProc, so any age or step change made there is included in the save.
        gameObj.SendMessage("SaveAllData");

        if (gameData.activeGirl.age >= 14)
        {

            ui.CheckReViewSet();
        }

        // Fetches the adventure time again each month, so a changed server value applies without a
        // restart.
        StartCoroutine("GetNetworkAdvTime");

        GameObject.FindGameObjectWithTag("InfoBoard").SendMessage("CheckNewInfo");

        ChangeBgColor();

        // The gold reward video is offered in months 1 to 5 once the year is past 1300, and is
        // closed from month 6 onward.
        if (gameData.year > 1300 && (gameData.month >= 1 && gameData.month <= 5))
        {
            //仕官度アップの動画広告開始
            //動画広告　130年〜月日を誕生会に伝える0511まで表示
            ui.ShowMovieReward_Gold();
        }

        if (gameData.month >= 6)
        {

            ui.CloseGoldRewardButton();

        }

        //楽天ポイントを付与
        GameObject.FindGameObjectWithTag("RakutenReward").GetComponent<RewardTop>().RewardRakutenPoint();

        // Shown only while the "koukokuflg" preference is 0, once per instance, and never while a
        // tutorial is open.
        if (PlayerPrefs.GetInt("koukokuflg", 0) == 0 && !interstitialFlg && !GameObject.Find("Set_UI").transform.Find("TutorialSet"))
        {
            interstitialFlg = true;

            GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdController>().ShowFirstInterstitial();
        }
    }

    private void GrowupProc()
    {

        SaveData.GirlsData gData = gameData.activeGirl;

        //エンディングか確認する
        if (gData.age >= 22)
        {

            // This age check runs before the birthday increment, so it fires for a girl who is
            // already 22 or older.
            Instantiate(endingSet);

        }

        //誕生日か確認
        if (gData.birthMonth == gameData.month)
        {

            // The switch below reads the age after the increment. For example, a birthday at 13
            // makes her 14 and starts stage change 0.
            gData.age++;

            switch (gData.age)
            {

                // Turning 21 changes nothing here.
                case 21:

                    break;

                case 14:

                    //15才の誕生日なのでステップを変更してステージ解放
                    StartCoroutine("ChangeCharaStage", 0);

                    break;

                case 17:

                    //18才の誕生日なのでステップを変更してステージ解放

                    StartCoroutine("ChangeCharaStage", 1);


                    break;
                case 20:

                    //21才の誕生日なのでステップを変更してステージ解放

                    StartCoroutine("ChangeCharaStage", 2);


                    break;

                case 22:

                    //エンディング
                    Instantiate(endingSet);

                    break;

                default:
                    //誕生日のイベントを作る場合使用

                    break;


            }
        }
    }

    //エンディング前演出を作るか確認する。
    private void JudgeEndingBeforeMonth()
    {

        SaveData.GirlsData gData = gameData.activeGirl;

        int preMonth = gData.birthMonth - 1;

        if (preMonth == 0)
        {

            preMonth = 12;

        }

        // For example, with birthMonth 1 the wrapped preMonth is 12, so a 21-year-old sees the
        // popup in December.
        if (gData.age == 21 && (preMonth) == gameData.month)
        {

            GameObject infoObj = Instantiate(endingBeforeMonth);
            infoObj.transform.SetParent(GameObject.Find("ui_popup_place").transform, false);


        }

    }

    //キャラステージ変更
    IEnumerator ChangeCharaStage(int stageNo)
    {

        SaveData.GirlsData girl = gameData.activeGirl;

        //能力値確認
        int maxNum = girl.strength;

        // The index is the highest base stat, without item bonuses: 1 strength, 2 intelligence, 3
        // dextality, 4 appeal, 5 moral. The comparisons are strict, so a tie keeps the earlier
        // stat.
        int index = 1;

        if (girl.intelligence > maxNum)
        {

            maxNum = girl.intelligence;
            index = 2;
        }
        if (girl.dextality > maxNum)
        {
            maxNum = girl.dextality;
            index = 3;
        }
        if (girl.appeal > maxNum)
        {
            maxNum = girl.appeal;
            index = 4;
        }
        if (girl.moral > maxNum)
        {

            maxNum = girl.moral;
            index = 5;
        }

        //新ステップ計算
        int girlStep = 0;
        // The new step is index, 5 + index or 10 + index. For example, stage 1 with intelligence
        // highest gives step 7 and unlocks unlockStageData[1, 1]. Any other stageNo leaves the
        // step at 0.
        switch (stageNo)
        {

            case 0:

                //ステージ３まで変更
                girl.stage_1 = index;
                girlStep = index;

                gameData.unlockStageData[0, (index - 1)] = true;
                //テスト
                if (TestFlg)
                {
                    Instantiate(testFilterPref);
                }

                break;

            case 1:

                girl.stage_2 = index;
                girlStep = 5 + index;

                gameData.unlockStageData[1, (index - 1)] = true;

                break;

            case 2:

                girl.stage_3 = index;
                girlStep = 10 + index;

                gameData.unlockStageData[2, (index - 1)] = true;

                break;

        }


        //決定後保存
        girl.step = girlStep;

        //キャラをフェードアウト
        GameObject.Find("chara").SendMessage("FadeOutChara");

        // Waits half a second so the fade-out can play before the character is replaced.
        yield return new WaitForSeconds(0.5f);

		//メッセージがあったら消す
		if (GameObject.Find("MessageSet")){
			// Removes any open message so it does not stay over the new character.
			Destroy(GameObject.Find("MessageSet"));
		}

        // Spawns the character prefab for the new step.
        Instantiate(Resources.Load(Constant.CHARA_PREFAB + "chara" + girl.step));

    }

    private void ChangeBgColor()
    {

        // The hour ranges include the start hour and exclude the end hour. They are checked in
        // order (night 1, night 2, morning, day, evening) and the first match wins. If no range
        // matches, the color stays as it was.
        if (Constant.TIME_YORU_START1 <= System.DateTime.Now.Hour && System.DateTime.Now.Hour < Constant.TIME_YORU_END1)
        {

            bgBack.color = new Color(0.4f, 0.4f, 1);
            return;
        }

        if (Constant.TIME_YORU_START2 <= System.DateTime.Now.Hour && System.DateTime.Now.Hour < Constant.TIME_YORU_END2)
        {

            bgBack.color = new Color(0.4f, 0.5f, 1);
            return;
        }

        if (Constant.TIME_ASA_START <= System.DateTime.Now.Hour && System.DateTime.Now.Hour < Constant.TIME_ASA_END)
        {

            bgBack.color = new Color(0.4f, 1, 1);
            return;
        }

        if (Constant.TIME_HIRU_START <= System.DateTime.Now.Hour && System.DateTime.Now.Hour < Constant.TIME_HIRU_END)
        {

            bgBack.color = new Color(1, 1, 1);
            return;
        }

        if (Constant.TIME_YUUGATA_START <= System.DateTime.Now.Hour && System.DateTime.Now.Hour < Constant.TIME_YUUGATA_END)
        {

            bgBack.color = new Color(1, 0.8f, 0.5f);
            return;
        }


    }
    /// <summary>
    /// The text reaches the new toast through SendMessage("SetMessage").
    /// </summary>
    public void ShowToast(string message)
    {

        GameObject toastObj = Instantiate(toast);
        toastObj.SendMessage("SetMessage", message);
    }

}
