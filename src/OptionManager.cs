/*
 * Options window. Start sets the sound, SE and voice buttons from their PlayerPrefs flags, using
 * soundSprites[0] for on and [1] for off, and each Tap method flips its flag, swaps the sprite and
 * saves. Other buttons log a GoogleAnalytics screen when the instance exists and then open a URL
 * or a sub-window. ProcReset ends the game data and loads the NameMaking scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionManager : MonoBehaviour {
    private GameObject game;
    private GameData gameData;

    public GameObject btnSound;
    public GameObject btnSe;
    public GameObject btnVoice;
    public GameObject btnHelp;
    public GameObject btnSerial;
    public GameObject btnReset;

    public Sprite[] soundSprites;


    public GameObject resetWindowPref;
    public GameObject resetWindow2Pref;
    public GameObject serialWindowPref;
    public GameObject helpWindowPref;

    public GameObject transferWindowPref;

    private LocalizeData localize;

    void Awake()
    {
        name = Constant.GO_MAIN_OPTION_WINDOW;
        game = GameObject.FindGameObjectWithTag("GameData");
        gameData = game.GetComponent<GameData>();
        localize = game.GetComponent<LocalizeData>();
    }


    // Use this for initialization
    void Start () {


        //サウンド表示
        if (PlayerPrefs.GetInt("pokega_sound_flg", 1) == 1)
        {
            // Sound and SE default to on (1) when unset, and voice defaults to off (0). The Tap
            // methods use the same defaults, so on a fresh install the first tap turns sound and
            // SE off and voice on.
            btnSound.GetComponent<Image>().sprite = soundSprites[0];
        }
        else {
            btnSound.GetComponent<Image>().sprite = soundSprites[1];
        }


        if (PlayerPrefs.GetInt("pokega_se_flg", 1) == 1)
        {
            btnSe.GetComponent<Image>().sprite = soundSprites[0];
        }
        else {
            btnSe.GetComponent<Image>().sprite = soundSprites[1];
        }


        if (PlayerPrefs.GetInt("pokega_voice_flg", 0) == 1)
        {
            btnVoice.GetComponent<Image>().sprite = soundSprites[0];
        }
        else {
            btnVoice.GetComponent<Image>().sprite = soundSprites[1];
        }


    }

    //BGM音量ボタン
    public void TapBGMButton()
    {
        // Only the BGM toggle acts on SoundManager directly: off stops the music, and on restarts
        // the MAIN track at 0.6 volume, looping.
        if (PlayerPrefs.GetInt("pokega_sound_flg", 1) == 1)
        {
            PlayerPrefs.SetInt("pokega_sound_flg", 0);
            SoundManager.Instance.StopBGM();
            btnSound.GetComponent<Image>().sprite = soundSprites[1];
        }
        else {
            PlayerPrefs.SetInt("pokega_sound_flg", 1);
            SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN, 0.6f, true);
            btnSound.GetComponent<Image>().sprite = soundSprites[0];
        }
        // Save writes the flag immediately instead of leaving it to application exit.
        PlayerPrefs.Save();
    }

    //SE音量ボタン
    public void TapSEButton()
    {
        // The SE and voice toggles only store their flag; in this class the flag is read back only
        // to choose the sprite.
        if (PlayerPrefs.GetInt("pokega_se_flg", 1) == 1)
        {
            PlayerPrefs.SetInt("pokega_se_flg", 0);
            btnSe.GetComponent<Image>().sprite = soundSprites[1];
        }
        else {
            PlayerPrefs.SetInt("pokega_se_flg", 1);
            btnSe.GetComponent<Image>().sprite = soundSprites[0];
        }
        PlayerPrefs.Save();
    }

    //Voice音量ボタン
    public void TapVOICEButton()
    {
        if (PlayerPrefs.GetInt("pokega_voice_flg", 0) == 1)
        {
            PlayerPrefs.SetInt("pokega_voice_flg", 0);
            btnVoice.GetComponent<Image>().sprite = soundSprites[1];
        }
        else {
            PlayerPrefs.SetInt("pokega_voice_flg", 1);
            btnVoice.GetComponent<Image>().sprite = soundSprites[0];
        }
        PlayerPrefs.Save();
    }

    //ヘルプボタン
    public void TapHelpButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

        // GoogleAnalytics.instance may be absent, so each log call is guarded.
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("OptionHelp");
        }

        Application.OpenURL(Constant.URL_HELP);
    }

    //シリアルボタン
    public void TapSerial()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("OptionSerial");
        }

        Instantiate(serialWindowPref);
    }
    //リセットボタン
    public void TapReset()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("OptionReset");
        }

        Instantiate(resetWindowPref);
    }


    //引き継ぎボタン
    public void TapTransfer()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("Transfer");
        }
        // The transfer window is created as a child of this window with worldPositionStays false,
        // so destroying the options window removes it too.
        Instantiate(transferWindowPref, transform, false);
    }

    //リセット確認画面
    public void ViewSecondAlert()
    {
        GameObject window = Instantiate(resetWindow2Pref);
        // SendMessage calls SetAlertStage(1) on the new window's components.
        window.SendMessage("SetAlertStage", 1);
    }

    //リセット手続き
    public void ProcReset()
    {
        // EndGirlData runs with 99 before the scene switch; loading NameMaking replaces the
        // current scene.
        gameData.EndGirlData(99);
        SceneManager.LoadScene("NameMaking");
    }


    //twitterページを表示する
    public void OpenTwitter()
    {
        Application.OpenURL(Constant.URL_TWITTER);
    }

    public void MailSupport()
    {
        Application.OpenURL(Constant.URL_MAIL);
    }

    //ウィンドウを閉じる
    public void DestroyWindow()
    {
        // Destroys the whole options window, including any transfer window parented to it.
        Destroy(gameObject);
    }




}
