/*
 * Chooses and starts the story event for each month, working with GameData for the girl's age,
 * birth month and stats and with the localized EventData sheet for event rows. JudgeEvent routes
 * by month: December runs the yearly row, age 21 in month 10 runs the ending check, the birth
 * month runs the birthday check, and any other month rolls a small event. Ending candidates go to
 * a PreEventManager window, which calls EventOccurs or JudgeNextEvent back once the player
 * chooses. CreateSmallEventList must run before SmallEvent, because it builds the pool that
 * SmallEvent draws from. Every started event is an instantiated window whose EventManager is kept
 * for NextEvent.
 */
using UnityEngine;
using System.Collections;

public class EventController : MonoBehaviour
{

    private GameData gameData;

    private GameManager gameManager;

    public GameObject eventSet;

    public EventData eventData;

    public GameObject preEndingEventSet;

    private LocalizeData localize;

    private EventManager eventManager;

    //イベント発生確率
    private const int EVENT_RATE = 15;

    /// <summary>
    /// Pool of small events built by CreateSmallEventList. It stays null until that method runs. A
    /// row that both contains "base" and matches a schedule name is added twice, so it is twice as
    /// likely to be drawn.
    /// </summary>
    private ArrayList smallEventList;

    public int girlAge;

    /// <summary>
    /// Set to true only for the December yearly event and cleared in JudgeNextEvent.
    /// </summary>
    public bool bigEventFlg;

    /// <summary>
    /// Set to true by PreEventManager when a chosen ending event starts, and cleared in
    /// JudgeNextEvent.
    /// </summary>
    public bool endingEventFlg;

    /// <summary>
    /// Set to true before birthday handling. This class never resets it.
    /// </summary>
    public bool birthEventFlg;
    
    // Use this for initialization
    void Start()
    {
        //ゲームデータの参照を取得
        gameData = GameObject.Find("GameData").GetComponent<GameData>();

        // The LocalizeData sits on the GameData object. Its localType picks which sheet of
        // eventData every lookup in this class reads.
        localize = gameData.GetComponent<LocalizeData>();

        gameManager = this.gameObject.GetComponent<GameManager>();



    }

    //イベントを発生させる
    public void JudgeEvent()
    {

        // This is the month before the birth month, with January wrapping to December: a
        // birthMonth of 1 gives 0, which becomes 12.
        int preMonth = gameData.activeGirl.birthMonth - 1;

        if (preMonth == 0)
        {

            preMonth = 12;

        }


        //スケジュールセレクトではエベントを発生させない
        if (GameObject.FindGameObjectWithTag("Tutorial") || (gameData.activeGirl.age == 21 && (preMonth) == gameData.month))
        {
            // No event runs while a Tutorial-tagged object exists, or when a 21-year-old is in the
            // month before her birthday. That is the same condition
            // GameManager.JudgeEndingBeforeMonth checks. In both cases the month simply passes.
            gameManager.PassTime();
            return;
        }

        //誕生月12月じゃない場合はスケジュールセレクトの時にイベント発生
        girlAge = gameData.activeGirl.age;

        var targetMonth = gameData.month;

        // The age and the month are joined as text, so age 21 with month 10 gives "2110". That
        // value selects the ending check below.
        var ageMonth = gameData.activeGirl.age.ToString() + targetMonth.ToString();

        //12月の場合は年間イベント keyName : event_year　
        if (targetMonth == 12)
        {

            bigEventFlg = true;

            // December always uses row 0 of the sheet, and bigEventFlg is set before the event
            // starts.
            EventOccurs(eventData.sheets[localize.localType].list[0]);


        }
        else if (ageMonth == "2110")
        {

            JudgeEndingEvent();

        }
        else if (targetMonth == gameData.activeGirl.birthMonth)
        {

            birthEventFlg = true;

            JudgeBirthEvent();

        }
        else
        {

            SmallEvent();

        }

    }

    //エンディング前のイベント判定
    private void JudgeEndingEvent()
    {

        // Each stat is compared with its item bonus added. Renown has no item bonus.
        int str = gameData.activeGirl.strength + gameData.activeGirl.itemStr;
        int intel = gameData.activeGirl.intelligence + gameData.activeGirl.itemInt;
        int dex = gameData.activeGirl.dextality + gameData.activeGirl.itemDex;
        int apeal = gameData.activeGirl.appeal + gameData.activeGirl.itemApeal;
        int moral = gameData.activeGirl.moral + gameData.activeGirl.itemMoral;
        int renown = gameData.activeGirl.renown;

        ArrayList endingList = new ArrayList();


        for (int i = 0; i < eventData.sheets[localize.localType].list.Count; i++)
        {

            string eventType = eventData.sheets[localize.localType].list[i].event_type;
            if (eventType.Contains("ending"))
            {

                EventData.Param eventParam = eventData.sheets[localize.localType].list[i];

                if (str >= eventParam.event_str
                && intel >= eventParam.event_int
                && dex >= eventParam.event_dex
                && apeal >= eventParam.event_apl
                && renown >= eventParam.event_renown)
                {

                    // A moral threshold of 0 means moral is not checked. A positive threshold is a
                    // minimum. A negative threshold is a maximum: for example, -20 accepts only
                    // moral of -20 or lower.
                    if (eventParam.event_mrl == 0)
                    {
                        endingList.Add(eventParam);
                    }
                    else if (eventParam.event_mrl >= 0)
                    {
                        if (moral >= eventParam.event_mrl)
                        {
                            endingList.Add(eventParam);
                        }

                    }
                    else {
                        if (moral <= eventParam.event_mrl)
                        {

                            endingList.Add(eventParam);
                        }
                    }

                }
            }

        }

        if (endingList.Count != 0)
        {

            // The candidates go to the new window's CreatePreEventList through SendMessage. The
            // player then picks one of them or skips.
            GameObject preEventSet = Instantiate(preEndingEventSet);
            
            preEventSet.SendMessage("CreatePreEventList", endingList);

        }
        else
        {

            // With no qualifying ending, the month goes on to the birthday or small-event check.
            JudgeNextEvent();
        }

    }

    //誕生日イベント
    private void JudgeBirthEvent()
    {

        //15才までは誕生日は攻略対象選択時に出現
        if (gameData.activeGirl.age != 12)
        {

           // Row 17 of the sheet is used for every birthday except age 12.
           EventOccurs(eventData.sheets[localize.localType].list[17]);

        }
        else
        {

             SmallEvent();
        }
    }

    //小さいイベントを発生させる
    public void SmallEvent()
    {

        // The chance is EVENT_RATE plus the girl's hart rounded down, compared with a roll from 0
        // to 99. For example, a hart of 10.7 gives 25, so a roll below 25 (a 25% chance) starts an
        // event. A value of 100 or more always succeeds.
        int rate_girl_happy = EVENT_RATE + Mathf.FloorToInt(gameData.activeGirl.hart);

        if (rate_girl_happy > Random.Range(0, 100))
        {

            // If the roll succeeds but the pool is empty, neither an event nor PassTime runs.
            if (smallEventList.Count > 0)
            {

                int rand = Random.Range(0, smallEventList.Count);

                EventOccurs(smallEventList[rand] as EventData.Param);
            }
        }
        else {

            gameManager.PassTime();
        }
    }

    //次のイベントを確認する
    public void JudgeNextEvent() {

        //2択終了後、エラーにならないようにフラグを戻しておく。
        if (GameObject.Find("messageBox")){
            // Resets the Typewriter flags on the message box so the next event starts from a clean
            // state.
            GameObject.Find("messageBox").GetComponent<Typewriter>().InitEventFlag();
            GameObject.Find("messageBox").GetComponent<Typewriter>().InitEventEndFlag();
        }
        bigEventFlg = false;

        endingEventFlg = false;
        //誕生月はその日の処理的に小イベント後がいいのでここで処理
        var nextJudgeMonth = gameData.month;

        // Reached after an ending choice or when there is no ending candidate, so the birthday
        // check still runs in that month.
        if (nextJudgeMonth == gameData.activeGirl.birthMonth)
        {

            birthEventFlg = true;

            JudgeBirthEvent();
            
        }
        else {

            SmallEvent();
        }
    }

	//渡された情報でイベント発生
	public void EventOccurs(EventData.Param eventParam)
	{
		
		//イベント毎にタグを変更してメソッドを呼べるようにする。
		GameObject eventSetObj = Instantiate(eventSet, GameObject.Find("ui_front_place").transform, false);

        // PresentAlert finds this window by the name "EventWindow" to attach itself.
        eventSetObj.name = "EventWindow";
        // Kept so that NextEvent can feed further rows into the same window.
        eventManager = eventSetObj.GetComponent<EventManager>();
        
        eventManager.SetEventData(eventParam);
	}
    

    public void NextEvent(int nextLine) {

        // Needs EventOccurs to have run first. nextLine is an absolute row index in the current
        // sheet.
        eventManager.SetEventData(eventData.sheets[localize.localType].list[nextLine]);

        eventManager.StartMessage();
    }

    //小イベントの中身を作る
    public void CreateSmallEventList(ScheduleDatas.Param[] selectedSchedule) {

        ArrayList findList = new ArrayList();

        foreach (ScheduleDatas.Param scheduleParam in selectedSchedule) {

            findList.Add(scheduleParam.name);

			//城下町と城を統合
			if (scheduleParam.actionPlace == 8 || scheduleParam.actionPlace == 9|| scheduleParam.actionPlace == 12)
			{
				// Schedules at places 8, 9 and 12 also add "城", so events typed "城" can be drawn
				// from any of them.
				findList.Add("城");
			}

        }

        smallEventList = new ArrayList();

        for (int i = 0; i < eventData.sheets[localize.localType].list.Count; i++)
        {

            string eventType = eventData.sheets[localize.localType].list[i].event_type;
            if (eventType.Contains("base"))
            {

                smallEventList.Add(eventData.sheets[localize.localType].list[i]);

            }

            // ArrayList.Contains compares whole strings, so the event type must equal a schedule
            // name exactly. A partial match is not enough.
            if (findList.Contains(eventType))
            {

                smallEventList.Add(eventData.sheets[localize.localType].list[i]);
            }

        }
    }

}
