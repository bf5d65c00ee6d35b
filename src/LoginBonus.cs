/*
 * Runs the seven-day login bonus. Start compares today with the last claim date in PlayerPrefs and
 * picks a day from 1 to 7. It pays that day through a LoginBonus_N method, which records the date
 * and count with SetPlayerprefs; when no bonus applies it closes at once. ViewLoginBonusCard then
 * plays a timed stamp sequence and opens a LoginBonusFront board, which closes this window through
 * DestroyBonusWindow.
 */
using UnityEngine;
using System;

public class LoginBonus : MonoBehaviour {

    private GameData game;

    private bool animationEndFlg;   //アニメーションが終了しているかチェックするフラグ

    private bool procFlg;

    public GameObject[] loginBonus;

    private int activeBonusNo;

    public GameObject todayBonusWindowPref;

    /// <summary>
    /// Index n-1 is the day-n reward: days 1 to 6 add money, and day 7 adds 3 crystals.
    /// </summary>
    private int[] BONUS_NUM = {500,1000,2000,3000,4000,5000, 3};

	// Use this for initialization
	void Awake () {
        name = "LoginBonusSet";
        transform.SetParent(GameObject.Find("Set_UI").transform, false);
    }

    // Use this for initialization
    void Start () {
        game = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();


        ProcLoginBonus();
    }

    /// <summary>
    /// ログインボーナス処理
    /// </summary>
    private void ProcLoginBonus()
    {
        // GetInt returns 0 when a key is absent, so a lastYear of 0 means no bonus has been
        // recorded yet.
        int lastYear = PlayerPrefs.GetInt("lastYear",0);
        int lastMonth = PlayerPrefs.GetInt("lastMonth");
        int lastDay = PlayerPrefs.GetInt("lastDay");
        int lastWeek = PlayerPrefs.GetInt("lastWeek");

        //データがない場合一日目ボーナス
        if (lastYear == 0)
        {
            ViewLoginBonusCard(1);
            LoginBonus_1();
            return;
        }


        int nowYear = DateTime.Now.Year;
        int nowMonth = DateTime.Now.Month;
        int nowDay = DateTime.Now.Day;
        // The "d" format of DayOfWeek gives its numeric value, Sunday 0 through Saturday 6.
        int nowWeek = Int32.Parse(DateTime.Now.DayOfWeek.ToString("d"));

        //時間チートされてたら
        DateTime loginDate = new DateTime(lastYear, lastMonth, lastDay);
        // loginDate is midnight of the last claim day, so any time today passes; only a clock
        // earlier than that day closes the window without a bonus.
        if (DateTime.Now < loginDate)
        {
            DestroyBonusWindow();
            return;
        }



        //日付が異なる場合
        if (lastDay != nowDay || lastMonth != nowMonth || lastYear != nowYear)
        {
            DateTime bftday = new DateTime(lastYear, lastMonth, lastDay, 0, 0, 0);
            DateTime afterday = new DateTime(nowYear, nowMonth, nowDay, 0, 0, 0);
            //最後のログインから7日たっていたらリセット
            int Days = (int)afterday.Subtract(bftday).TotalDays;
            if (Days >= 7)
            {
                ViewLoginBonusCard(1);
                LoginBonus_1();
                return;
            }


            //曜日が違っていたら、最初日ボーナス
            if (lastWeek == 0 || (nowWeek < lastWeek && nowWeek != 0))
            {
                ViewLoginBonusCard(1);
                LoginBonus_1();
            }
            else {
                //連続でログイン中なので連続で実行
                int getCount = PlayerPrefs.GetInt("BonusCount");
                // A stored count outside 1 to 6 matches no case, so no bonus is paid or recorded
                // and no card is shown.
                switch (getCount+1)
                {
                    case 2:
                        ViewLoginBonusCard(2);
                        LoginBonus_2();
                        break;
                    case 3:
                        ViewLoginBonusCard(3);
                        LoginBonus_3();
                        break;
                    case 4:
                        ViewLoginBonusCard(4);
                        LoginBonus_4();
                        break;
                    case 5:
                        ViewLoginBonusCard(5);
                        LoginBonus_5();
                        break;
                    case 6:
                        ViewLoginBonusCard(6);
                        LoginBonus_6();

                        break;
                    case 7:
                        ViewLoginBonusCard(7);
                        LoginBonus_7();
                        break;
                }
            }

        }
        else {
            //もう動かした時
            DestroyBonusWindow();
        }
    }

    //ボーナスウィンドウを閉じる
    public void DestroyBonusWindow()
    {
        // Called both when no bonus applies and from LoginBonusFront.CloseLoginBonus; it starts
        // the GameManager fade before removing this window.
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().FadeStartFilter();
        Destroy(gameObject);
    }

    private void SoundHanko()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SCH_HANKO, 0.7f);
    }

    //ログインボーナス画面の表示
    private void ViewLoginBonusCard(int bonusCount)
    {
        //カードをずらりと並べる
        activeBonusNo = bonusCount;
        // Stamps for earlier days appear at once without animation; for day 3, indices 0 and 1
        // show, and index 2 animates after 1.5 s.
        for (int i = 0; i < bonusCount-1; i++)
        {
            ActivedHanko(i);
        }
        Invoke("AnimationHanko",1.5f);
    }

    private void AnimationHanko()
    {
        GameObject hanko = loginBonus[activeBonusNo - 1];
        // The stamp sound plays 0.5 s into the animation, and the today board opens 2 s after it
        // starts.
        Invoke("SoundHanko", 0.5f);
        hanko.SetActive(true);
        hanko.GetComponent<Animator>().SetTrigger("Active");

        Invoke("OpenTodayBoard",2.0f);
    }

    private void OpenTodayBoard()
    {
        GameObject todaySet = Instantiate(todayBonusWindowPref);
        // LoginBonusFront takes a 0-based day index, so day 1 becomes 0.
        todaySet.GetComponent<LoginBonusFront>().SetToDayBonus(activeBonusNo - 1);
    }

    //並んだハンコ
    private void ActivedHanko(int dayNo)
    {
        GameObject hanko = loginBonus[dayNo];
        hanko.SetActive(true);
    }

    /// <summary>
    /// 各日数のログインボーナス処理
    /// </summary>
    public void LoginBonus_1()
    {
        game.money = game.money + BONUS_NUM[0];
        SetPlayerprefs(1);
    }
    public void LoginBonus_2()
    {
        game.money = game.money + BONUS_NUM[1];
        SetPlayerprefs(2);
    }
    public void LoginBonus_3()
    {
        game.money = game.money + BONUS_NUM[2];
        SetPlayerprefs(3);
    }
    public void LoginBonus_4()
    {
        game.money = game.money + BONUS_NUM[3];
        SetPlayerprefs(4);
    }
    public void LoginBonus_5()
    {
        game.money = game.money + BONUS_NUM[4];
        SetPlayerprefs(5);
    }
    public void LoginBonus_6()
    {
        game.money = game.money + BONUS_NUM[5];
        SetPlayerprefs(6);
    }
    public void LoginBonus_7()
    {
        game.crystal = game.crystal + BONUS_NUM[6];
        SetPlayerprefs(7);
    }
    /// <summary>
    /// Records today and the day just paid; the next run reads these to decide between a reset and
    /// a continuation.
    /// </summary>
    private void SetPlayerprefs(int bonusCount)
    {
        PlayerPrefs.SetInt("lastYear", DateTime.Now.Year);
        PlayerPrefs.SetInt("lastMonth", DateTime.Now.Month);
        PlayerPrefs.SetInt("lastDay", DateTime.Now.Day);
        PlayerPrefs.SetInt("lastWeek", Int32.Parse(DateTime.Now.DayOfWeek.ToString("d")));
        PlayerPrefs.SetInt("BonusCount", bonusCount);
        game.SaveAllData();
    }
}
