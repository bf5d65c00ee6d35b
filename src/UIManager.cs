/*
 * Drives the main screen's interface. At startup it takes the GameData and ItemController
 * components from the object tagged GameData, keeps the active girl's record and caches the meter
 * sub-components, then redraws the upper status meters, money and item counts every frame. Each
 * menu button starts a named coroutine that animates the panels, drops a shutter, destroys any
 * open windows, creates the chosen window prefab under windowPlaceTransform and raises the shutter
 * again. The movingView flag stops a second transition from starting partway through. Other public
 * methods animate the week and month labels, change and save the heart value, switch the adventure
 * button between ready and charging, and spawn review and reward prefabs based on PlayerPrefs and
 * the game date.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Needs a scene with an active object tagged GameData, an object named shutter_place and all the
/// assigned UI objects, because Start and the shutter code look these up by tag or name and use the
/// results directly.
/// </summary>
public class UIManager : MonoBehaviour
{
    // ゲームデータ用
    private GameData gamedata;
    /// <summary>
    /// Taken from the same tagged object as gamedata; it supplies item sprites and the bag item
    /// count shown in the item area.
    /// </summary>
    private ItemController itemController;
    /// <summary>
    /// Set once in Start from gamedata.activeGirl, so it keeps the record that was active at that
    /// moment. The meters, heart and review checks all read and write this record.
    /// </summary>
    private SaveData.GirlsData girl;

    // ステータスウィンドウのPassiveのY座標
    // Activeのほうは0.0f
    private const float STATUS_WINDOW_PASSIVE_Y = 287.0f;

    // 各パネルのゲームオブジェクト
    public GameObject ScheduleSet;
    /// <summary>
    /// These and ScheduleSet are the window prefabs the Show coroutines create; each is created
    /// only when no active object with the matching Constant window name is found.
    /// </summary>
    public GameObject AlbumSet;
    public GameObject AdventureSet;
    public GameObject StatusSet;
    public GameObject OptionSet;
    public GameObject ItemSet;
    public GameObject ShopSet;
    public GameObject KakinSelectSet;
    // 上部ステイタス用の←↑
    public Sprite bar_plus;
    /// <summary>
    /// Used when a stat plus its item bonus is negative; bar_plus is used when the sum is zero or
    /// more, while the slider always shows the absolute value.
    /// </summary>
    public Sprite bar_minus;

    // ステータスウィンドウ本体
    public GameObject statusWindow;

    // 上部のステータスメーター
    public GameObject ren_meter;
    /// <summary>
    /// Each meter object must carry a Slider, a child at Fill Area/Fill with an Image, and a direct
    /// child named Text with a Text; SetUpperStatus looks these up once.
    /// </summary>
    public GameObject str_meter;
    public GameObject int_meter;
    public GameObject dex_meter;
    public GameObject apeal_meter;
    public GameObject moral_meter;
    public GameObject fatigue_meter;
    
    // ハートメーター
    public GameObject hartMeter;
    
    // 各スライダー
    private Slider sliderRen;
    /// <summary>
    /// Filled in by SetUpperStatus; UpdateUpperStatus writes them every frame and cannot run before
    /// that setup.
    /// </summary>
    private Slider sliderStr;
    private Slider sliderInt;
    private Slider sliderDex;
    private Slider sliderApeal;
    private Slider sliderMoral;
    private Slider sliderFatigue;
    
    // 各スライダーのバー画像
    private Image sliderBarRen;
    /// <summary>
    /// Fill images whose sprite switches between bar_plus and bar_minus with the sign of the stat
    /// total.
    /// </summary>
    private Image sliderBarStr;
    private Image sliderBarInt;
    private Image sliderBarDex;
    private Image sliderBarApeal;
    private Image sliderBarMoral;
    private Image sliderBarFatigue;
    
    // スライダーのテキスト
    // 名声
    private Text txtSliderRen;
    // 腕力
    private Text txtSliderStr;
    // 知力
    private Text txtSliderInt;
    // 技巧
    private Text txtSliderDex;
    // アピール
    private Text txtSliderApl;
    // モラル
    private Text txtSliderMrl;
    // 疲労度
    private Text txtSliderFat;

    // もう一人の自分基本データ
    // 生年
    public Text birthYear;
    // 誕生月
    public Text birthMonth;
    // 年齢
    public Text age;
    // 身長
    public Text height;
    // 体重
    public Text weight;
    // バスト
    public Text bust;
    // ウエスト
    public Text waist;
    // ヒップ
    public Text hip;
    
    // 自分の名前欄
    public Text girlsName;
    // 現在の年
    public Text year;
    // 現在の月
    public Text month;
    // 現在の週
    public Text week;
    // お金
    public Text money;
    
    // シャッターのゲームオブジェクト
    public GameObject shutter;
    
	// Panel移動フラグ
	private bool movingView = false;
    // ステータスビュー
    private bool statusView = false;
    
	// アンダーパネル
	public GameObject underPanel;
	
	// メニューボタンのアニメ
	public GameObject upperRight;
	/// <summary>
	/// Together with underPanel, each of these needs an Animator; AnimationUnderPanel fires a
	/// trigger on all five at the start of every window change.
	/// </summary>
	public GameObject upperPipe;
	public GameObject upperLeft;
	public GameObject centerLeft;
	
	// シャッターアニメのため
	private const float SHUTTER_WAIT = 0.2f;
	
	// アイテムエリアのOBJ
	public Image itemIcon;
	/// <summary>
	/// Refreshed every frame from the equipped item and the bag count; itemCount turns red once the
	/// bag holds more than gamedata.maxCarry.
	/// </summary>
	public Text itemName;
	public Text itemCount;
	public Text carryMaxCount;
	
	// 欠片の表示タイミング
	private const float kakinViewTiming = 60.0f;
	private float kakinTimer = 0.0f;
	// 欠片の表示場所
	public Text crystal;
	// 上にもどるボタン
	public GameObject btnTop;
	// 冒険ボタン
	public GameObject btnAdventure;
	public Sprite btnAdvNormal;
	public Sprite btnAdvCharge;
	// 冒険回復タイマー
	public Text btnAdvTime;
	/// <summary>
	/// Activated by CheckReViewSet once the girl is 14 or older and the review flag is still false;
	/// reviewWindowPref is spawned from there or from SelectReviewBtn.
	/// </summary>
	public GameObject reviewBtnSet;
	public GameObject reviewWindowPref;

    /// <summary>
    /// Index 0 is spawned for a negative heart change and index 1 for zero or a positive change, so
    /// the array needs at least two entries.
    /// </summary>
    public GameObject[] hartEffect;

    /// <summary>
    /// Parent for every menu window created here; the false argument to Instantiate keeps each
    /// prefab's own local layout under this transform.
    /// </summary>
    public Transform windowPlaceTransform;
    /// <summary>
    /// Shows the active girl's renown with group separators, read each frame through
    /// gamedata.activeGirl rather than through the girl field.
    /// </summary>
    public Text famastxt;

    // Movie Reward
    public GameObject advRewardButtonPref;
    /// <summary>
    /// Reward buttons are renamed AdvRewardButton and GoldRewardButton when spawned, so later calls
    /// can find and destroy them by name.
    /// </summary>
    public GameObject advRewardWindowPref;
    public GameObject goldRewardButtonPref;
    public GameObject goldRewardWindowPref;

    /// <summary>
    /// Order matters: gamedata and girl must be set before SetUpperStatus caches the slider parts,
    /// and only then can UpdateUpperStatus run, the same call Update makes each frame.
    /// </summary>
    void Start()
    {
        this.gamedata = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        this.itemController = GameObject.FindGameObjectWithTag("GameData").GetComponent<ItemController>();
        // アクティブな娘のデータを取得
        this.girl = this.gamedata.activeGirl;
        // 名前セット
        this.girlsName.text = this.gamedata.activeGirl.name;
        // 年月設定
        this.birthYear.text = this.gamedata.activeGirl.birthYear.ToString();
        this.birthMonth.text = this.gamedata.activeGirl.birthMonth.ToString();
        // 上部ステータスのセットアップ
        this.SetUpperStatus();
        // 上部ステータスの更新
        this.UpdateUpperStatus();
        // The heart meter is drawn here and afterwards only at the end of AddHartProc, not every
        // frame.
        this.SetHartStatus();
		
		// The format n0 gives group separators and no decimals, so 12345 shows as 12,345 under an
		// English culture; UpdateUpperStatus also rewrites this every frame.
		this.crystal.text = this.gamedata.crystal.ToString("n0");

		// The top button starts hidden because no menu window has been opened yet.
		this.btnTop.SetActive(false);
		// The review check runs once per scene start, against the game month at that point.
		this.CheckReViewSet();
    }
    // 毎フレーム
    void Update()
    {
        // お金とアイテム数を常に更新
        this.money.text = this.gamedata.money.ToString("n0");
        // 上部ステータスの更新
        this.UpdateUpperStatus();
    }

    /// <summary>
    /// Destroys open windows at once, without the shutter sequence or the movingView guard, and
    /// leaves btnTop as it is.
    /// </summary>
    public void Click_Background()
    {
        this.CloseAllWindow();
    }

    // 一つ目のボタンが押されたときのイベント
    public void Click_Menu1()
    {
        // The analytics instance is optional; when it is absent the screen log is skipped and the
        // rest still runs.
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnSchedule");
        }

        // The status window is closed before the busy check, so a click during a transition still
        // hides it even though no new window opens.
        this.CloseStatus();

        // A click while a Show coroutine runs is ignored, because movingView stays true for the
        // whole 0.8 seconds of four 0.2-second waits.
        if (this.movingView == false)
        {
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            // The coroutine is started by its name string, so renaming ShowSchedule without
            // changing this string stops the button from opening the window.
            this.StartCoroutine("ShowSchedule");
        }
    }

    // 吹き出しパネルを閉じて専用コマンドを表示
    private IEnumerator ShowSchedule()
    {
        // 現在入れ替え中
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        // Timeline: the panels animate; after 0.2 s the shutter drops over 0.1 s; after another
        // 0.2 s the windows are swapped behind the closed shutter; 0.2 s later the shutter rises;
        // and 0.2 s after that movingView clears.
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // とりあえず吹き出しウィンドウすべてを閉じる
        this.CloseAllWindow();

        // Unity側で用意したウィンドウがない場合のみ表示
        if (GameObject.Find(Constant.GO_MAIN_SCHEDULE_WINDOW) == false)
        {
            // When an active object with the schedule window name is still found, no copy is made
            // and btnTop is hidden instead.
            Instantiate(ScheduleSet, this.windowPlaceTransform, false);
            // 上にもどるボタンを表示
            this.btnTop.SetActive(true);
        }
        else
        {
            this.btnTop.SetActive(false);
        }
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }

    // 二つ目のボタンが押されたときのイベント
    public void Click_Menu2()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnAdventure");
        }

        this.CloseStatus();
        
        if (this.movingView == false)
        {
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            // Opens the adventure window through the same shutter sequence as ShowSchedule.
            this.StartCoroutine("ShowAdventure");
        }
    }

    // 吹き出しパネルを閉じて専用コマンドを表示
    private IEnumerator ShowAdventure()
    {
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // とりあえず吹き出しウィンドウすべてを閉じる
        this.CloseAllWindow();

        // Unity側で用意したウィンドウがない場合のみ表示
        if (GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW) == false)
        {
            Instantiate(AdventureSet, this.windowPlaceTransform, false);
            // 上にもどるボタンを表示
            this.btnTop.SetActive(true);
        }
        else
        {
            this.btnTop.SetActive(false);
        }

        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }

    // 四つ目のボタンが押されたときのイベント
    public void Click_Menu4()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnAlbum");
        }

        this.CloseStatus();

        if (this.movingView == false)
        {
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            // Opens the album window through the same shutter sequence as ShowSchedule.
            this.StartCoroutine("ShowAlbum");
        }
    }

    // 吹き出しパネルを閉じて専用コマンドを表示
    private IEnumerator ShowAlbum()
    {
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // アルバムも閉じる
        this.CloseAllWindow();

        // Unity側で用意したウィンドウがない場合のみ表示
        if (GameObject.Find(Constant.GO_MAIN_ALBUM_WINDOW) == false)
        {
            Instantiate(AlbumSet, this.windowPlaceTransform, false);
            // 上にもどるボタンを表示
            this.btnTop.SetActive(true);
        }
        else
        {
            this.btnTop.SetActive(false);
        }
        
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }

    // 五つ目のボタンが押されたときのイベント
    public void Click_Menu5()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnOption");
        }

        this.CloseStatus();

        if (this.movingView == false)
        {
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            // Opens the option window through the same shutter sequence as ShowSchedule.
            this.StartCoroutine("ShowOption");
        }
    }

    // 吹き出しパネルを閉じて専用コマンドを表示
    private IEnumerator ShowOption()
    {
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // オプションも閉じる
        this.CloseAllWindow();

        // Unity側で用意したウィンドウがない場合のみ表示
        if (GameObject.Find(Constant.GO_MAIN_OPTION_WINDOW) == false)
        {
            Instantiate(OptionSet, this.windowPlaceTransform, false);
            // 上にもどるボタンを表示
            this.btnTop.SetActive(true);
        }
        else
        {
            this.btnTop.SetActive(false);
        }

        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }

    // 六つ目のボタンが押されたときのイベント
    public void Click_Menu6()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnItem");
        }
        
        this.CloseStatus();

        if (this.movingView == false)
        {
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            // Opens the item window through the same shutter sequence as ShowSchedule.
            this.StartCoroutine("ShowItem");
        }
    }

    // 吹き出しパネルを閉じて専用コマンドを表示
    private IEnumerator ShowItem()
    {
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // アイテムウィンドウも閉じる
        this.CloseAllWindow();

        // Unity側で用意したウィンドウがない場合のみ表示
        if (GameObject.Find(Constant.GO_MAIN_ITEM_WINDOW) == false)
        {
            Instantiate(ItemSet, this.windowPlaceTransform, false);
            // 上にもどるボタンを表示
            this.btnTop.SetActive(true);
        }
        else
        {
            this.btnTop.SetActive(false);
        }

        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }

    public void Click_Menu7()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnShop");
        }

        CloseStatus();

        if (this.movingView == false)
        {
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            // Opens the shop window through the same shutter sequence as ShowSchedule.
            this.StartCoroutine("ShowShop");
        }
    }

    // 吹き出しパネルを閉じて専用コマンドを表示
    private IEnumerator ShowShop()
    {
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // アイテムウィンドウも閉じる
        this.CloseAllWindow();

        // Unity側で用意したウィンドウがない場合のみ表示
        if (GameObject.Find(Constant.GO_MAIN_SHOP_WINDOW) == false)
        {
            Instantiate(ShopSet, this.windowPlaceTransform, false);
            // 上にもどるボタンを表示
            this.btnTop.SetActive(true);
        }
        else
        {
            this.btnTop.SetActive(false);
        }

        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }

    public void Click_Menu8()
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnKakinSelect");
        }

        CloseStatus();

        if (this.movingView == false)
        {
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

            this.StartCoroutine("ShowKakinShop");
        }
    }

    // 欠片ショップを表示
    private IEnumerator ShowKakinShop()
    {
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // アイテムウィンドウも閉じる
        this.CloseAllWindow();

        // Unity側で用意したウィンドウがない場合のみ表示
        if (GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW) == false)
        {
            // Opens the KakinSelectSet prefab; the kakin shop, reform and clothes windows that
            // CloseAllWindow also removes are not created anywhere in this class.
            Instantiate(KakinSelectSet, this.windowPlaceTransform, false);
            // 上にもどるボタンを表示
            this.btnTop.SetActive(true);
        }
        else
        {
            this.btnTop.SetActive(false);
        }

        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }

	public void Click_Top()
	{
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("BtnTop");
        }

        this.CloseStatus();

		if (this.movingView == false)
		{
            SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON, 0.7f);

			this.StartCoroutine("MoveToTop");
		}
	}
	
    // 吹き出しパネルを閉じて専用コマンドを表示
    private IEnumerator MoveToTop()
    {
        this.movingView = true;

        // アンダーパネルのアニメーション
        AnimationUnderPanel();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを出す
        this.CloseShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // ウィンドウを閉じる
        this.CloseAllWindow();
        // No window is created here, so once the shutter rises only the base screen remains, with
        // btnTop hidden.
        this.btnTop.SetActive(false);
        yield return new WaitForSeconds(SHUTTER_WAIT);
        // シャッターを開く
        this.OpenShutter();
        yield return new WaitForSeconds(SHUTTER_WAIT);

        // 制御終了
        this.movingView = false;
    }
    
	private void AnimationUnderPanel()
	{
		// Only triggers are fired; clip lengths live in each Animator, and the callers' 0.2 s
		// waits are what line the animations up with the shutter.
		this.underPanel.GetComponent<Animator>().SetTrigger("underPanelAnimation");
		
		this.upperRight.GetComponent<Animator>().SetTrigger("AnimationTrigger");
		this.upperPipe.GetComponent<Animator>().SetTrigger("AnimationTrigger");
		this.upperLeft.GetComponent<Animator>().SetTrigger("AnimationTrigger");
		this.centerLeft.GetComponent<Animator>().SetTrigger("AnimationTrigger");
	}

    // シャッターを閉じる
    private void CloseShutter()
    {
        // シャッターのインスタンス生成
        GameObject go = Instantiate(this.shutter, GameObject.Find("shutter_place").transform, false);
        // OpenShutter and DestroyShutter find this instance through the name Shutter.
        go.name = "Shutter";

        // 初期位置設定
        go.transform.localPosition = new Vector2(0.0f, 854.0f);

        Hashtable hash = new Hashtable();
        hash.Add("y", 0.0f);
        hash.Add("time", 0.1f);
        hash.Add("easetype", iTween.EaseType.linear);
        // With islocal set, iTween moves localPosition, matching the local start value set above.
        hash.Add("islocal", true);
        
        iTween.MoveTo(go, hash);
    }

    // シャッターを開く
    private void OpenShutter()
    {
        // Finds the instance that CloseShutter created and named earlier in the same coroutine.
        GameObject go = GameObject.Find("Shutter");

        Hashtable hash = new Hashtable();
        hash.Add("y", 854.0f);
        hash.Add("time", 0.1f);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("islocal", true);
        hash.Add("oncompletetarget", this.gameObject);
        // When the 0.1 s rise ends, iTween sends DestroyShutter to this manager's GameObject, so
        // the shutter is removed only after it has fully left view.
        hash.Add("oncomplete", "DestroyShutter");
        
        iTween.MoveTo(go, hash);
    }

    // 上部ステータス欄を閉じる／開く
    public void ToggleStatus()
    {
        // 開いている場合は閉じる
        if (this.statusView)
        {
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogScreen("StatusClose");
            }

            // Hiding slides statusWindow to local y 287 over 0.6 s; showing slides it back to
            // local y 0.
            Hashtable hash = new Hashtable();
            hash.Add("y", STATUS_WINDOW_PASSIVE_Y);
            hash.Add("time", 0.6f);
            hash.Add("islocal", true);
            hash.Add("easetype", iTween.EaseType.easeInOutQuint);
            
            iTween.MoveTo(this.statusWindow, hash);
        }
        // 閉じている場合は開く
        else
        {
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogScreen("StatusShow");
            }

            Hashtable hash = new Hashtable();
            hash.Add("y", 0.0f);
            hash.Add("time", 0.6f);
            hash.Add("islocal", true);
            hash.Add("easetype", iTween.EaseType.easeInOutQuint);
            
            // The flag flips when the tween starts, not when it ends.
            iTween.MoveTo(this.statusWindow, hash);
        }

            // 状態を反転
            this.statusView = !this.statusView;
    }

    /// <summary>
    /// Starts the hide tween and marks the panel closed, so the next ToggleStatus opens it.
    /// </summary>
    public void CloseStatus()
    {
        if (this.statusView)
        {
            this.statusView = false;
            Hashtable hash = new Hashtable();
            hash.Add("y", STATUS_WINDOW_PASSIVE_Y);
            hash.Add("time", 0.6f);
            hash.Add("islocal", true);
            hash.Add("easetype", iTween.EaseType.easeInOutQuint);
            
            // Same target, duration and easing as the hide branch of ToggleStatus, but no
            // analytics event is logged.
            iTween.MoveTo(this.statusWindow, hash);
        }
    }

    // シャッター破棄用
    private void DestroyShutter()
    {
        // Runs from the oncomplete callback set in OpenShutter; GameObject.Find sees only active
        // objects, and Destroy takes effect at the end of the current frame.
        Destroy(GameObject.Find("Shutter"));
    }

    // 各ウィンドウを破棄するコールバック
    private void CloseAllWindow()
    {
        // Each window found active is sent DestroyWindow, so every window prefab needs a component
        // with that method; the status, kakin shop, reform and clothes windows are included though
        // no button here creates them.
        if (GameObject.Find(Constant.GO_MAIN_SCHEDULE_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_SCHEDULE_WINDOW).SendMessage("DestroyWindow");
        }
        
        if (GameObject.Find(Constant.GO_MAIN_STATUS_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_STATUS_WINDOW).SendMessage("DestroyWindow");
        }
        
        if (GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_ADVENTURE_WINDOW).SendMessage("DestroyWindow");
        }

        if (GameObject.Find(Constant.GO_MAIN_ALBUM_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_ALBUM_WINDOW).SendMessage("DestroyWindow");
        }
        
        if (GameObject.Find(Constant.GO_MAIN_OPTION_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_OPTION_WINDOW).SendMessage("DestroyWindow");
        }
        
        if (GameObject.Find(Constant.GO_MAIN_ITEM_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_ITEM_WINDOW).SendMessage("DestroyWindow");
        }

        if (GameObject.Find(Constant.GO_MAIN_SHOP_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_SHOP_WINDOW).SendMessage("DestroyWindow");
        }

        if (GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_KAKINSELECT_WINDOW).SendMessage("DestroyWindow");
        }

        if (GameObject.Find(Constant.GO_MAIN_KAKINSHOP_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_KAKINSHOP_WINDOW).SendMessage("DestroyWindow");
        }

        if (GameObject.Find(Constant.GO_MAIN_KAKINREFORM_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_KAKINREFORM_WINDOW).SendMessage("DestroyWindow");
        }

        if (GameObject.Find(Constant.GO_MAIN_KAKINCLOTHES_WINDOW))
        {
            GameObject.Find(Constant.GO_MAIN_KAKINCLOTHES_WINDOW).SendMessage("DestroyWindow");
        }
    }
    
    // 1週増やす
    public void AddWeek()
    {
        // StartCoroutine runs the coroutine up to its first yield at once, so gamedata.week is
        // already incremented when this returns; the label changes 0.5 s later.
        this.StartCoroutine("AnimationAddWeek");
    }
    
    // 1週間ぶんのアニメーション
    IEnumerator AnimationAddWeek()
    {
        // 週を進める
        this.gamedata.week += 1;
        
        // Fades the week label from opaque to clear over 0.5 s; iTween calls UpdateWeekAlpha on
        // this GameObject with each value in between.
        Hashtable hash = new Hashtable();
        hash.Add("from", 1.0f);
        hash.Add("to", 0.0f);
        hash.Add("time", 0.5f);
        hash.Add("onupdate", "UpdateWeekAlpha");
        iTween.ValueTo(this.gameObject, hash);
        yield return new WaitForSeconds(0.5f);
		
		// The clamp comes after the fade-out wait: week 4 becomes 5 at the start and goes back to
		// 4 here, so the label shows 4.
		if (this.gamedata.week > 4)
		{
			//チートしてなければここは通らないハズ
			this.gamedata.week = 4;
		}
		
        // テキストの表示も次週に進める
        this.week.text = this.gamedata.week.ToString();
        
        hash = new Hashtable();
        hash.Add("from", 0.0f);
        hash.Add("to", 1.0f);
        hash.Add("time", 0.5f);
        hash.Add("onupdate", "UpdateWeekAlpha");
        iTween.ValueTo(this.gameObject, hash);
        yield return new WaitForSeconds(0.5f);
    }

    // アニメーション表現用に透過度を自動更新するようにする
    private void UpdateWeekAlpha(float value)
    {
        // Only alpha varies; RGB is fixed to black, so any other colour set on the label in the
        // editor is replaced on the first update.
        this.week.color = new Color(0.0f, 0.0f, 0.0f, value);
    }
    
    // 月を進める
    public void AddMonth()
    {
        // Resetting to 0 first makes AddWeek's increment land on week 1 of the new month.
        this.gamedata.week = 0;
        this.AddWeek();
        
        // Runs alongside AnimationAddWeek, so the week, year and month labels fade out and back in
        // over the same second.
        this.StartCoroutine("AnimationAddMonth");
    }
    
    // 月を進めるアニメーションを生成
    IEnumerator AnimationAddMonth()
    {
        // Called before the fade starts; the labels keep their old values until the 0.5 s wait
        // ends and are then read again from gamedata.year and gamedata.month.
        this.gamedata.TowardMonth();
        
        Hashtable hash = new Hashtable();
        hash.Add("from", 1.0f);
        hash.Add("to", 0.0f);
        hash.Add("time", 0.5f);
        hash.Add("onupdate", "UpdateMonthAlpha");
        iTween.ValueTo(this.gameObject, hash);
        yield return new WaitForSeconds(0.5f);
        
        // The custom format 0 0 0 0 prints four digits separated by spaces, so year 1234 shows as
        // 1 2 3 4.
        this.year.text = this.gamedata.year.ToString("0 0 0 0");
        // WORD_MONTH is indexed from 0 while month is 1-based, so month 1 reads element 0 and
        // month must stay between 1 and the array's length.
        this.month.text = Constant.WORD_MONTH[this.gamedata.month - 1];
        
        hash = new Hashtable();
        hash.Add("from", 0.0f);
        hash.Add("to", 1.0f);
        hash.Add("time", 0.5f);
        hash.Add("onupdate", "UpdateMonthAlpha");
        iTween.ValueTo(this.gameObject, hash);
        yield return new WaitForSeconds(0.5f);

    }

    // アニメーション表現用に透過度を自動更新するようにする
    private void UpdateMonthAlpha(float value)
    {
        this.year.color = new Color(0.0f, 0.0f, 0.0f, value);
        // Both labels share one alpha, so year and month fade together.
        this.month.color = new Color(0.0f, 0.0f, 0.0f, value);
    }

    // 上部ステータスのセットアップ
    private void SetUpperStatus()
    {
        // 年の設定
        this.year.text = this.gamedata.year.ToString("0 0 0 0");
        
        // 今年の月
        if (this.gamedata.month == 0)
        {
            // Month 0 is written back to gamedata as 1, which keeps the WORD_MONTH index below
            // from being -1.
            this.gamedata.month = 1;
        }
        this.month.text = Constant.WORD_MONTH[this.gamedata.month - 1];
        
        // 今週目
        this.week.text = this.gamedata.week.ToString();
        
        // スライダーの情報取得
        this.sliderRen = this.ren_meter.GetComponent<Slider>();
        // Components are cached here so the per-frame update does not repeat the lookups.
        this.sliderStr = this.str_meter.GetComponent<Slider>();
        this.sliderInt = this.int_meter.GetComponent<Slider>();
        this.sliderDex = this.dex_meter.GetComponent<Slider>();
        this.sliderApeal = this.apeal_meter.GetComponent<Slider>();
        this.sliderMoral = this.moral_meter.GetComponent<Slider>();
        this.sliderFatigue = this.fatigue_meter.GetComponent<Slider>();
        
        // Fill Area/Fill is the child path of the standard Unity UI Slider; if a prefab renames
        // it, Find returns null and this line throws.
        this.sliderBarRen = this.ren_meter.transform.Find("Fill Area/Fill").GetComponent<Image>();
        this.sliderBarStr = this.str_meter.transform.Find("Fill Area/Fill").GetComponent<Image>();
        this.sliderBarInt = this.int_meter.transform.Find("Fill Area/Fill").GetComponent<Image>();
        this.sliderBarDex = this.dex_meter.transform.Find("Fill Area/Fill").GetComponent<Image>();
        this.sliderBarApeal = this.apeal_meter.transform.Find("Fill Area/Fill").GetComponent<Image>();
        this.sliderBarMoral = this.moral_meter.transform.Find("Fill Area/Fill").GetComponent<Image>();
        this.sliderBarFatigue = this.fatigue_meter.transform.Find("Fill Area/Fill").GetComponent<Image>();
        
        // Each meter also needs a direct child named Text for its number label.
        this.txtSliderRen = this.ren_meter.transform.Find("Text").GetComponent<Text>();
        this.txtSliderStr = this.str_meter.transform.Find("Text").GetComponent<Text>();
        this.txtSliderInt = this.int_meter.transform.Find("Text").GetComponent<Text>();
        this.txtSliderDex = this.dex_meter.transform.Find("Text").GetComponent<Text>();
        this.txtSliderApl = this.apeal_meter.transform.Find("Text").GetComponent<Text>();
        this.txtSliderMrl = this.moral_meter.transform.Find("Text").GetComponent<Text>();
        this.txtSliderFat = this.fatigue_meter.transform.Find("Text").GetComponent<Text>();
    }

    // 上部ステータスの更新
    private void UpdateUpperStatus()
    {
        // スライダーの情報更新
        this.sliderRen.value = Mathf.Abs(this.girl.renown);
        // Renown has no item bonus and no sign sprite; the slider shows its absolute value and the
        // label its signed value.
        this.txtSliderRen.text = this.girl.renown.ToString();
        
        // The slider takes the size of base plus bonus and the sprite below takes its sign:
        // strength -30 with itemStr 10 gives a total of -20, slider value 20, bar_minus and label
        // -30+10.
        this.sliderStr.value = Mathf.Abs(this.girl.strength + this.girl.itemStr);
        
        if ((this.girl.strength + this.girl.itemStr) >= 0)
        {
            this.sliderBarStr.sprite = this.bar_plus;
        }
        else
        {
            this.sliderBarStr.sprite = this.bar_minus;
        }
        
        // The bonus is written into the label only when it is positive; with itemStr 0 or below
        // the label shows the base alone, while the slider still uses the total.
        if (this.girl.itemStr > 0)
        {
            this.txtSliderStr.text = this.girl.strength + "+" + this.girl.itemStr;
        }
        else
        {
            this.txtSliderStr.text = this.girl.strength.ToString();
        }
        
        // Intelligence, dextality, appeal and moral follow the same steps as strength, each with
        // its own item bonus field.
        this.sliderInt.value = Mathf.Abs(this.girl.intelligence + this.girl.itemInt);
        
        if ((this.girl.intelligence + this.girl.itemInt) >= 0)
        {
            this.sliderBarInt.sprite = this.bar_plus;
        }
        else
        {
            this.sliderBarInt.sprite = this.bar_minus;
        }
        
        if (this.girl.itemInt > 0)
        {
            this.txtSliderInt.text = this.girl.intelligence + "+" + this.girl.itemInt;
        }
        else
        {
            this.txtSliderInt.text = this.girl.intelligence.ToString();
        }
        
        this.sliderDex.value = Mathf.Abs(this.girl.dextality + this.girl.itemDex);
        
        if ((this.girl.dextality + this.girl.itemDex) >= 0)
        {
            this.sliderBarDex.sprite = this.bar_plus;
        }
        else
        {
            this.sliderBarDex.sprite = this.bar_minus;
        }
        
        if (this.girl.itemDex > 0)
        {
            this.txtSliderDex.text = this.girl.dextality + "+" + this.girl.itemDex;
        }
        else
        {
            this.txtSliderDex.text = this.girl.dextality.ToString();
        }
        
        this.sliderApeal.value = Mathf.Abs(this.girl.appeal + this.girl.itemApeal);
        
        if ((this.girl.appeal + this.girl.itemApeal) >= 0)
        {
            this.sliderBarApeal.sprite = this.bar_plus;
        }
        else
        {
            this.sliderBarApeal.sprite = this.bar_minus;
        }
        
        if (this.girl.itemApeal > 0)
        {
            this.txtSliderApl.text = this.girl.appeal + "+" + this.girl.itemApeal;
        }
        else
        {
            this.txtSliderApl.text = this.girl.appeal.ToString();
        }
        
        this.sliderMoral.value = Mathf.Abs(this.girl.moral + this.girl.itemMoral);
        
        if ((this.girl.moral + this.girl.itemMoral) >= 0)
        {
            this.sliderBarMoral.sprite = this.bar_plus;
        }
        else
        {
            this.sliderBarMoral.sprite = this.bar_minus;
        }
        
        if (this.girl.itemMoral > 0)
        {
            this.txtSliderMrl.text = this.girl.moral + "+" + this.girl.itemMoral;
        }
        else
        {
            this.txtSliderMrl.text = this.girl.moral.ToString();
        }
        
        // Fatigue, like renown, has no item bonus and keeps whatever sprite its Fill image already
        // has.
        this.sliderFatigue.value = Mathf.Abs(this.girl.fatigue);
        this.txtSliderFat.text = this.girl.fatigue.ToString();
        
        // 誕生日テキストはここには設定しない。
        // 年齢
        this.age.text = this.girl.age.ToString();
        
        // 身長
        this.height.text = MathFloorDai1i(this.girl.height);
        
        // 体重
        this.weight.text = MathFloorDai1i(this.girl.weight);
        
        // バスト
        this.bust.text = this.girl.bust.ToString("n0");
        
        // ウエスト
        this.waist.text = this.girl.waist.ToString("n0");
        
        // ヒップ
        this.hip.text = this.girl.hip.ToString("n0");

        // Equip number 0 means nothing is equipped, so the icon Image is disabled instead of being
        // given a sprite.
        if (this.girl.equipItemNo != 0)
        {
            this.itemIcon.enabled = true;
            this.itemIcon.sprite = this.itemController.GetItemSprite(this.girl.equipItemNo);
        }
        else
        {
            this.itemIcon.enabled = false;
        }
        // The name is written even when nothing is equipped, so it shows whatever equipItemName
        // then holds.
        this.itemName.text = this.girl.equipItemName;
        // アイテム数がセーフティ越えをしようとしている場合色変え
        this.itemCount.text = itemController.GetItemCountInBag().ToString();
        this.carryMaxCount.text = gamedata.maxCarry.ToString();
        // Red only when the bag is strictly over maxCarry; a count equal to the limit stays black.
        if (itemController.GetItemCountInBag() > gamedata.maxCarry)
        {
            this.itemCount.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        }
        else
        {
            this.itemCount.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        }

        this.crystal.text = gamedata.crystal.ToString("n0");
        this.famastxt.text = gamedata.activeGirl.renown.ToString("n0");
    }

    private void SetHartStatus()
    {
        // The slider's range comes from the hartMeter prefab, and AddHart keeps hart between 0 and
        // 100.
        this.hartMeter.GetComponent<Slider>().value = girl.hart;
        // The number label lives in a child named hartText.
        this.hartMeter.transform.Find("hartText").GetComponent<Text>().text = girl.hart.ToString();
    }

    private void AddHart(int num)
    {
        // Clamps after adding: hart 95 plus 10 gives 105 and is cut to 100, and hart 3 minus 10
        // becomes 0.
        this.girl.hart += num;

        if (this.girl.hart < 0)
        {
            this.girl.hart = 0;
        }
        else if (this.girl.hart > 100)
        {
            this.girl.hart = 100;
        }
    }

    public void ActionAddHart(int num)
    {
        // Started by name with one argument, the only form StartCoroutine(string, object) allows.
        StartCoroutine("AddHartProc", num);
    }

    private IEnumerator AddHartProc(int num)
    {
        GameObject hartEft = null;
        // Zero counts as a gain and shows the second effect.
        if (num < 0)
        {
            hartEft = Instantiate(this.hartEffect[0]);
        }
        else
        {
            hartEft = Instantiate(this.hartEffect[1]);
        }

        // The value changes and is saved at once, but the meter is redrawn only after the 4 s
        // effect, so for that time the meter shows the old value.
        this.AddHart(num);
        this.gamedata.SaveAllData();
        yield return new WaitForSeconds(4.0f);
        this.SetHartStatus();
        // The effect is destroyed in the same frame that the meter updates.
        Destroy(hartEft);
    }

	public void CheckReViewSet()
	{
		// Nothing happens once the system review flag is true.
		if (this.gamedata.systemData.GetReviewFlg() == false)
		{
			// The target month is the one after the birth month, wrapping round, so birth month 4
			// gives 5 and birth month 12 gives 1.
			int setMonth = this.girl.birthMonth + 1;
			if (setMonth == 13)
			{
				setMonth = 1;
			}
			// The window opens only at age 14 or more and only when the current game month equals
			// the target month.
			if (this.girl.age >= 14 && setMonth == this.gamedata.month)
			{
				Instantiate(this.reviewWindowPref);
			}
            // Unlike the window, the button appears at age 14 or more in any month.
            if (this.girl.age >= 14)
            {
                this.reviewBtnSet.SetActive(true);
            }
		}
	}

    public void SelectReviewBtn()
    {
        // Opens the review window on demand, with no check of the review flag or age.
        Instantiate(this.reviewWindowPref);
    }
	
	public void SetAdvEnable()
	{
		// Ready state: Normal animator trigger, countdown text hidden, Button clicks enabled, and
		// any adventure reward button removed.
		this.btnAdventure.GetComponent<Animator>().SetTrigger("Normal");
		this.btnAdvTime.enabled = false;
		this.btnAdventure.GetComponent<Button>().enabled = true;
        if (GameObject.Find("AdvRewardButton"))
        {
            Destroy(GameObject.Find("AdvRewardButton"));
        }
	}
	
	public void SetAdvDiable()
	{
		// Charging state: disables the Button component so clicks are ignored and shows the
		// countdown text, which SetAdvTimer fills in.
		this.btnAdventure.GetComponent<Animator>().SetTrigger("Charge");
		this.btnAdvTime.enabled = true;
		this.btnAdventure.GetComponent<Button>().enabled = false;
	}
	
	public void SetAdvTimer(float advTime)
	{
		System.DateTime timeNow = System.DateTime.Now;
		// Seconds left until advLastDate plus advTime, measured against local time.
		double timeDiff = (this.gamedata.advLastDate.AddSeconds(advTime) - timeNow).TotalSeconds;
		// With 3725 s left, hour is 1, minutes is floor(125 / 60) = 2, and sec is 125 % 60 = 5.
		int hour = Mathf.FloorToInt((float)timeDiff / 3600f);
		int minutes = Mathf.FloorToInt(((float)timeDiff - hour * 3600f) / 60f);
		int sec = Mathf.FloorToInt(((float)timeDiff - hour * 3600f) % 60f);

		// The custom format 0 0 prints two digits with a space between them, so the example above
		// shows 0 2   0 5; only minutes and seconds go into the label.
		this.btnAdvTime.text = string.Format("{0:0 0}   {1:0 0}", minutes, sec);
	}

	private string MathFloorDai1i(float num)
	{
		// Cuts to one decimal by scaling by 10 and flooring: 158.76 becomes 1587.6, then 1587,
		// then 158.7. Floor rounds negatives down, so -1.25 gives -1.3.
		num *= 10.0f;
		num = Mathf.Floor(num);
		num /= 10.0f;
		// The format n1 keeps one decimal and adds group separators for the current culture, so
		// 1234.5 shows as 1,234.5 in English.
		return num.ToString("n1");
	}
	
	public void FadeTopButton()
	{
		// Hides the top button directly, without the shutter sequence or closing any window.
		this.btnTop.SetActive(false);
	}

    public void ShowMovieReward_Adventure()
    {
        bool result = false;

        // リワードボタン出現時間が記録されているか
        string advRewardTime = PlayerPrefs.GetString("advRewardTime", string.Empty);
        // No stored time means the button has not been shown before, so it appears.
        if (advRewardTime == string.Empty)
        {
            result = true;
        }
        else
        {
            // The stored string is parsed as a long and read with DateTime.FromBinary, so it must
            // hold a ToBinary value written as digits; a non-numeric string makes Convert.ToInt64
            // throw.
            System.DateTime beforeTime = System.DateTime.FromBinary(System.Convert.ToInt64(advRewardTime));

            // The button returns only after more than 30 minutes: stored 10:00 and now 10:31 gives
            // 10:01, which is later than 10:00.
            if (System.DateTime.Now.AddMinutes(-30) > beforeTime) // 前回出現時間から30分経過しているか
            {
                result = true;
            }
        }

        // ボタンを出す
        if (result)
        {
            // This class only reads advRewardTime; the name set here lets SetAdvEnable and
            // CloseRewardButton find the button.
            Instantiate(this.advRewardButtonPref).name = "AdvRewardButton";
        }
    }

    public void ShowMovieReward_Gold()
    {
        // すでにあるか
        if (!GameObject.Find("GoldRewardButton"))
        {
            // 今年もらってるか
            int recieveYear = PlayerPrefs.GetInt("GoldRewardYear", 0);
            // At most one button per game year: the stored GoldRewardYear, 0 by default, must
            // differ from the current year, and a button already present blocks another.
            if (recieveYear != this.gamedata.year)
            {
                Instantiate(this.goldRewardButtonPref).name = "GoldRewardButton";
            }
        }
    }

    public void OnClickAdvRewardButton()
    {
        // The window is created on every click, with no time check here.
        Instantiate(this.advRewardWindowPref).name = "AdvRewardWindow";
    }

    public void OnClickGoldRewardButton()
    {
        int recieveYear = PlayerPrefs.GetInt("GoldRewardYear", 0);
        // The year is checked again at click time, so a button left from before GoldRewardYear was
        // updated opens nothing.
        if (recieveYear != this.gamedata.year)
        {
            Instantiate(this.goldRewardWindowPref).name = "GoldRewardWindow";
        }
    }

    public void CloseRewardButton()
    {
        // Removes the adventure reward button if one is active; otherwise nothing happens.
        if (GameObject.Find("AdvRewardButton"))
        {
            Destroy(GameObject.Find("AdvRewardButton"));
        }
    }

    public void CloseGoldRewardButton()
    {
        // Removes the gold reward button if one is active; otherwise nothing happens.
        if (GameObject.Find("GoldRewardButton"))
        {
            Destroy(GameObject.Find("GoldRewardButton"));
        }
    }

    /// <summary>
    /// Appends 40 generated girl records to gamedata.saveData.girlsArray, without changing the
    /// active girl or saving.
    /// </summary>
    public void TestManyMusume()
    {
        SaveData.GirlsData girl = null;

        // Birth dates are chained: the first record is born in the current game year, each later
        // one in the previous record's end year, and every record uses the current month.
        int tmpYear = gamedata.year;
        int tmpMonth = gamedata.month;

        for (int i=0; i<40; i++)
        {
            girl = new SaveData.GirlsData();
            // Names are a fixed prefix plus the loop index padded to three digits, 000 to 039.
            girl.name = "娘っこ" + i.ToString("000");
            // Integer Random.Range leaves out its upper bound, so ages run from 12 to 22.
            girl.age = UnityEngine.Random.Range(12, 23);
            girl.ending = 99;
            // Every record gets ending 99 except at age 22, where it is drawn from 0 to 19.
            if (girl.age > 21)
            {
                girl.ending = UnityEngine.Random.Range(0, 20);
                // Stage values run from 1 to 5. Step is 10 plus stage_3 for ages 20 and up, 5 plus
                // stage_2 for 17 to 19, and stage_1 for 14 to 16; ages 12 and 13 leave stages and
                // step unset.
                girl.stage_3 = UnityEngine.Random.Range(1, 6);
                girl.stage_2 = UnityEngine.Random.Range(1, 6);
                girl.stage_1 = UnityEngine.Random.Range(1, 6);
                girl.step = 10 + girl.stage_3;
            }
            else
            {
                if (girl.age > 19)
                {
                    girl.stage_3 = UnityEngine.Random.Range(1, 6);
                    girl.stage_2 = UnityEngine.Random.Range(1, 6);
                    girl.stage_1 = UnityEngine.Random.Range(1, 6);
                    girl.step = girl.stage_3 + 10;
                }
                else
                {
                    if (girl.age > 16)
                    {
                        girl.stage_2 = UnityEngine.Random.Range(1, 6);
                        girl.stage_1 = UnityEngine.Random.Range(1, 6);
                        girl.step = girl.stage_2 + 5;
                    }
                    else
                    {
                        if (girl.age > 13)
                        {
                            girl.stage_1 = UnityEngine.Random.Range(1, 6);
                            girl.step = girl.stage_1;
                        }
                    }
                }
            }
            // Strength equals the loop index, 0 to 39; the other four stats span -1000 to 1000,
            // and renown spans 0 to 1000.
            girl.strength = i;
            girl.intelligence = UnityEngine.Random.Range(-1000, 1001);
            girl.dextality = UnityEngine.Random.Range(-1000, 1001);
            girl.appeal = UnityEngine.Random.Range(-1000, 1001);
            girl.moral = UnityEngine.Random.Range(-1000, 1001);
            girl.renown = UnityEngine.Random.Range(0, 1001);
            // Bust, waist, hip and weight are whole numbers from 50 to 119, and height runs from
            // 100 to 199.
            girl.bust = UnityEngine.Random.Range(50, 120);
            girl.waist = UnityEngine.Random.Range(50, 120);
            girl.hip = UnityEngine.Random.Range(50, 120);
            girl.height = UnityEngine.Random.Range(100, 200);
            girl.weight = UnityEngine.Random.Range(50, 120);
            girl.birthYear = tmpYear;
            girl.birthMonth = tmpMonth;
            // End year is birth year plus age minus 12, so a record born in 1000 at age 15 ends in
            // 1003, and the next record is born in 1003.
            tmpYear = (tmpYear + girl.age) - 12;
            girl.endYear = tmpYear;
            girl.endMonth = tmpMonth;

            gamedata.saveData.girlsArray.Add(girl);
        }
    }
}
