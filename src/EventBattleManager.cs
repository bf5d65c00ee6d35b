/*
 * Runs a two-round tournament event: a semi-final against one opponent and, after a win, a final
 * against another. Each round opens with localized dialogue and is decided by comparing the
 * heroine's summed stats and item bonuses with a threshold for her age stage. Start loads the
 * semi-final row, picks a name, spawns the opponent and starts the Typewriter. NextProcess
 * advances the walk-in steps each time it is called, and StartProcess begins the match. The rest
 * is a chain of Invoke delays that ends by handing a result code to EventManager, or after a
 * semi-final win by replaying the setup with the final row.
 */
using UnityEngine;
using System.Collections;

public class EventBattleManager : MonoBehaviour
{
    public GameObject messageBox;
    public GameObject opponent;
    public EventData eventData;
    public AdvPartyData opponentData;
    public GameObject maskObj;
    public GameObject winEffect;
    public GameObject loseEffect;

    //=========================================================
    //オブジェクト系
    private GameObject game;
    private GameObject eventWindow;

    //スクリプト系
    GameData gameData;
    LocalizeData localize;
    private EventManager eventManager;
    private EventController eventController;


    //=========================================================
    //定数
    private const int BATTLE_EVENT_SEMI_FINAL_LINE = 3;
    private const int BATTLE_EVENT_FINAL_LINE = 4;

    /// <summary>
    /// Pass thresholds per age stage, indexed 0 to 9 in the same order as the stage cases in
    /// SemiFinalResult and FinalResult. Semi-final values rise by 70 per stage and final values by
    /// 120, so at stage index 2 the heroine needs 210 in the semi-final and 360 in the final.
    /// </summary>
    private int[] semiFinalAbility = { 70, 140, 210, 280, 350, 420, 490, 560, 630, 700 };
    private int[] finalAbility = { 120, 240, 360, 480, 600, 720, 840, 960, 1080, 1200 };

    //=========================================================
    //変数
    private EventData.Param battleParam;
    /// <summary>
    /// False for the semi-final and set true only by FinalProcess. StartMatch uses it to pick the
    /// threshold table, and the result steps use it to pick the code sent to EventManager.
    /// </summary>
    private bool finalFlg;

    /// <summary>
    /// Counts NextProcess calls. Each call acts on the current value and then increments it, so the
    /// first call is step 0. Values without a case only advance the counter, and nothing resets it
    /// between rounds.
    /// </summary>
    private int stepCount;

    private string opponentName;
    /// <summary>
    /// Pool of mini-character numbers 0 to 3, filled in Start. CreateOpponent removes the number it
    /// uses, so the final opponent cannot reuse the semi-final opponent's look.
    /// </summary>
    private ArrayList oppoNo = new ArrayList();


    /// <summary>
    /// Caches scene references by tag and by name. The GameData- and GameManager-tagged objects and
    /// ui_front_place/EventWindow must exist when this wakes; otherwise a lookup returns null and
    /// the next member access throws.
    /// </summary>
    void Awake()
    {
        name = "EventBattleWindow";
        game = GameObject.FindGameObjectWithTag("GameData");
        gameData = game.GetComponent<GameData>();
        localize = gameData.GetComponent<LocalizeData>();

        eventController = GameObject.FindGameObjectWithTag("GameManager").GetComponent<EventController>();
        eventWindow = GameObject.Find("ui_front_place").transform.Find("EventWindow").gameObject;
        eventManager = eventWindow.GetComponent<EventManager>();
    }

    /// <summary>
    /// Row 3 of the sheet for the current language holds the semi-final dialogue. FinalProcess
    /// later swaps in row 4.
    /// </summary>
    void Start()
    {
        //=================================
        //EventBattle
        battleParam = eventData.sheets[localize.localType].list[BATTLE_EVENT_SEMI_FINAL_LINE];

        // The int overload of Random.Range excludes 5, so the semi-final draws from name indices 0
        // to 4. Indices 5 to 9 are left for the final.
        opponentName = Constant.OPPONENT_NAME[Random.Range(0, 5)];

        for (int i = 0; i < 4; i++)
        {
            oppoNo.Add(i);
        }

        CreateOpponent();

        StartMessage();
    }

    private void CreateOpponent()
    {
        // Spawns the opponent under actionObjDaiza at local (300, -30). The name "opponent" is
        // what every later GameObject.Find uses to reach it, so only one such object should exist
        // at a time.
        GameObject obj = Instantiate(opponent);
        obj.name = "opponent";
        obj.transform.SetParent(GameObject.Find("actionObjDaiza").transform, false);
        obj.transform.localPosition = new Vector2(300, -30);
        obj.transform.localRotation = Quaternion.Euler(0, 0, 0);

        // Random.Range with int arguments excludes the upper bound, so poolIndex is always a valid index
        // into the remaining pool.
        int poolIndex = Random.Range(0, oppoNo.Count);

        // The pool number is sent as a string. Example: with pool [0,1,2,3] and poolIndex 2, this
        // sends "2" and leaves [0,1,3].
        obj.SendMessage("SetMiniChara", oppoNo[poolIndex].ToString());

        oppoNo.RemoveAt(poolIndex);
    }

    public void StartMessage()
    {
        // The sheet message holds comma-separated lines, and each becomes one Typewriter entry
        // after its placeholders are replaced.
        string[] actionMessage = battleParam.message.Split(',');

        //actionMessage を ゲーム内の名前に変更する
        actionMessage = ChangeName(actionMessage);
        messageBox.GetComponent<Typewriter>().initMessage(actionMessage);
        messageBox.GetComponent<Typewriter>().StartMessage();
    }

    //==================================================================================
    //名前の差し替え関数
    private string[] ChangeName(string[] text)
    {
        // Replaces placeholders in two passes, first [娘] with the active girl's name and then [敵]
        // with opponentName. For example, "[娘] vs [敵]" becomes "<girl> vs <opponent>". The input
        // array is not modified, and a new array of the same length is returned.
        string[] replaced = new string[text.Length];
        string[] changed = new string[text.Length];
        //[娘]を娘の名前に変更
        for (int i = 0; i < text.Length; i++)
        {
            replaced[i] = text[i].Replace("[娘]", gameData.activeGirl.name);
        }

        //[敵]を敵の名前に変更
        for (int i = 0; i < text.Length; i++)
        {
            changed[i] = replaced[i].Replace("[敵]", opponentName);
        }

        return changed;
    }


    //=========================================================
    //メッセージ後の移動先
    public void NextProcess()
    {
        // Step 0 walks the heroine to her start position and step 1 walks the opponent in. Step 3
        // walks the new opponent in for the final, and it is reached only on the fourth call
        // because stepCount is never reset. Steps 1 and 3 also call InitEventBattleFlg on the
        // Typewriter.
        switch (stepCount)
        {
            case 0:
                maskObj.transform.Find("actionChara").gameObject.GetComponent<EventAction>().WalkChara();
                maskObj.transform.Find("actionChara").gameObject.GetComponent<EventAction>().MoveStartPosition();
                break;
            case 1:
                GameObject.Find("opponent").GetComponent<EventOpponentAction>().WalkChara();
                GameObject.Find("opponent").GetComponent<EventOpponentAction>().MoveStartPosition();
                messageBox.GetComponent<Typewriter>().InitEventBattleFlg();
                break;
            case 3:
                GameObject.Find("opponent").GetComponent<EventOpponentAction>().ChangeStat(EventOpponentAction.STAT.WALK);
                GameObject.Find("opponent").GetComponent<EventOpponentAction>().MoveStartPosition();
                messageBox.GetComponent<Typewriter>().InitEventBattleFlg();
                break;
        }
        stepCount++;
    }

    //===============================================
    //手合わせ開始
    public void StartProcess()
    {
        // Hides the message box, then calls StartMatch two seconds later. Invoke finds the method
        // by its name string, so renaming StartMatch breaks this step without a compile error.
        messageBox.SetActive(false);
        Invoke("StartMatch", 2);
    }

    private void StartMatch()
    {
        // Both characters switch to ATTACK before the outcome is computed. The result pose only
        // appears after BattleResult's four-second delay.
        maskObj.transform.Find("actionChara").gameObject.GetComponent<EventAction>().ChangeStat(EventAction.STAT.ATTACK);
        GameObject.Find("opponent").GetComponent<EventOpponentAction>().ChangeStat(EventOpponentAction.STAT.ATTACK);

        //娘の能力値とアイテム補正の合計値
        int girlTotalAbility = gameData.activeGirl.strength + gameData.activeGirl.intelligence + gameData.activeGirl.dextality +
            gameData.activeGirl.itemStr + gameData.activeGirl.itemInt + gameData.activeGirl.itemDex;

        // The total is three base stats plus three item bonuses. For example, 40+30+20 with
        // bonuses 5+5+0 gives 100, which beats a semi-final threshold of 70 but not a final
        // threshold of 120 at the INIT stage.
        if (finalFlg == true)
        {
            FinalResult(girlTotalAbility);
        }
        else
        {
            SemiFinalResult(girlTotalAbility);
        }
    }

    //===============================
    //試合結果
    //準決勝
    public void SemiFinalResult(int girlTotalAbility)
    {
        // girlAge is her real age from 12, so age - 12 gives the stage from INIT (0).
        switch (eventController.girlAge - 12)
        {
            // Each age stage selects the threshold at the matching index. If the computed stage
            // matches none of these cases, BattleResult is not called and no outcome is scheduled.
            case (int)Constant.AGE.INIT:
                BattleResult(girlTotalAbility, semiFinalAbility[0]);
                break;

            case (int)Constant.AGE.JH1_6:
                BattleResult(girlTotalAbility, semiFinalAbility[1]);
                break;

            case (int)Constant.AGE.JH2_6:
                BattleResult(girlTotalAbility, semiFinalAbility[2]);
                break;

            case (int)Constant.AGE.JH3_6:
                BattleResult(girlTotalAbility, semiFinalAbility[3]);
                break;

            case (int)Constant.AGE.U1_6:
                BattleResult(girlTotalAbility, semiFinalAbility[4]);
                break;

            case (int)Constant.AGE.U2_6:
                BattleResult(girlTotalAbility, semiFinalAbility[5]);
                break;

            case (int)Constant.AGE.U3_6:
                BattleResult(girlTotalAbility, semiFinalAbility[6]);
                break;

            case (int)Constant.AGE.U4_3:
                BattleResult(girlTotalAbility, semiFinalAbility[7]);
                break;

            case (int)Constant.AGE.SR1_6:
                BattleResult(girlTotalAbility, semiFinalAbility[8]);
                break;

            case (int)Constant.AGE.SR2_6:
                BattleResult(girlTotalAbility, semiFinalAbility[9]);
                break;
        }
    }

    //決勝
    public void FinalResult(int girlTotalAbility)
    {
        // Same stage mapping as SemiFinalResult, but it reads finalAbility. For example, the INIT
        // stage needs 120 here against 70 in the semi-final.
        switch (eventController.girlAge - 12)
        {
            case (int)Constant.AGE.INIT:
                BattleResult(girlTotalAbility, finalAbility[0]);
                break;

            case (int)Constant.AGE.JH1_6:
                BattleResult(girlTotalAbility, finalAbility[1]);
                break;

            case (int)Constant.AGE.JH2_6:
                BattleResult(girlTotalAbility, finalAbility[2]);
                break;

            case (int)Constant.AGE.JH3_6:
                BattleResult(girlTotalAbility, finalAbility[3]);
                break;

            case (int)Constant.AGE.U1_6:
                BattleResult(girlTotalAbility, finalAbility[4]);
                break;

            case (int)Constant.AGE.U2_6:
                BattleResult(girlTotalAbility, finalAbility[5]);
                break;

            case (int)Constant.AGE.U3_6:
                BattleResult(girlTotalAbility, finalAbility[6]);
                break;

            case (int)Constant.AGE.U4_3:
                BattleResult(girlTotalAbility, finalAbility[7]);
                break;

            case (int)Constant.AGE.SR1_6:
                BattleResult(girlTotalAbility, finalAbility[8]);
                break;

            case (int)Constant.AGE.SR2_6:
                BattleResult(girlTotalAbility, finalAbility[9]);
                break;
        }
    }

    public void BattleResult(int girlAbility, int necessaryAbility)
    {
        // A tie counts as a win: exactly 70 against a threshold of 70 schedules Victory. Either
        // branch fires four seconds after StartMatch put both characters in ATTACK.
        if (girlAbility >= necessaryAbility)
        {
            Invoke("Victory", 4);
        }
        else
        {
            Invoke("Lose", 4);
        }
    }

    /// <summary>
    /// Plays the win and lose poses and the win effect. Two seconds later, VictoryResultProcess
    /// decides whether the event ends or the final begins.
    /// </summary>
    private void Victory()
    {
        maskObj.transform.Find("actionChara").gameObject.GetComponent<EventAction>().Victory();
        GameObject.Find("opponent").GetComponent<EventOpponentAction>().Lose();
        Instantiate(winEffect);
        Invoke("VictoryResultProcess", 2);
    }

    /// <summary>
    /// Mirror of Victory, with the poses swapped and loseEffect shown, followed by
    /// LoseResultProcess.
    /// </summary>
    private void Lose()
    {
        maskObj.transform.Find("actionChara").gameObject.GetComponent<EventAction>().Lose();
        GameObject.Find("opponent").GetComponent<EventOpponentAction>().Victory();
        Instantiate(loseEffect);
        Invoke("LoseResultProcess", 2);
    }

    private void LoseResultProcess()
    {
        // Codes passed to ChoiseResult are 1 for losing the final and 2 for losing the semi-final;
        // a final win sends 0. Destroy takes effect at the end of the frame, so ChoiseResult still
        // runs after it.
        if (finalFlg == true)
        {
            eventWindow.SetActive(true);
            Destroy(gameObject);
            eventManager.ChoiseResult(1);
        }
        else
        {
            eventWindow.SetActive(true);
            Destroy(gameObject);
            eventManager.ChoiseResult(2);
        }
    }
    
    private void VictoryResultProcess()
    {
        if (finalFlg == true)
        {
            eventWindow.SetActive(true);
            Destroy(gameObject);
            eventManager.ChoiseResult(0);
        }
        else
        {
            // After a semi-final win, only the opponent is removed; this window stays alive. The
            // old opponent is gone before FinalProcess creates the next one two seconds later, so
            // Find("opponent") then resolves to the new object.
            Destroy(GameObject.Find("opponent"));
            Invoke("FinalProcess", 2);
        }
    }

    private void FinalProcess()
    {
        // Sets the heroine standing and reopens the message box. It then switches to row 4 and a
        // name from indices 5 to 9, spawns an opponent from the remaining pool, and starts the
        // final dialogue.
        maskObj.transform.Find("actionChara").gameObject.GetComponent<EventAction>().StopJump();
        maskObj.transform.Find("actionChara").gameObject.GetComponent<EventAction>().StopChara();
        messageBox.SetActive(true);
        finalFlg = true;
        battleParam = eventData.sheets[localize.localType].list[BATTLE_EVENT_FINAL_LINE];
        opponentName = Constant.OPPONENT_NAME[Random.Range(5, 10)];
        CreateOpponent();
        StartMessage();
    }
}
