/*
 * Builds a paged set of album stage buttons. Start draws page 0, and the previous and next
 * handlers move the page index and redraw. Each redraw empties the stageBtnBase container, shows
 * the navigation buttons only away from the ends, sets the page's age label, and spawns either one
 * fixed button or five buttons that depend on the unlock table. Choosing a stage opens a detail
 * window and passes it the stage number.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary> 
/// アルバムのSTAGEを入れるクラス 
/// </summary>
public class AlbumStageSet : MonoBehaviour
{
    private GameObject game;
    private GameData gameData;      // GameData

    private Vector2 POSITION_BUTTON_ONE = new Vector2(0, 50f);
    /// <summary>
    /// Local positions for the five slots on pages after 0: one in the centre, and two columns of
    /// two at x = -145 and x = 145.
    /// </summary>
    private Vector2[] POSITION_BUTTON_FIVE = new Vector2[] { new Vector2(0, 50), new Vector2(-145, 125), new Vector2(-145, -40), new Vector2(145, 125), new Vector2(145, -40) };
    private Vector2 SCALE_BASE = new Vector2(1, 1);

    public GameObject albStageButon;

    // 現在のページ
    private int page;

    // 前後ボタン
    public GameObject btnPrev;
    public GameObject btnNext;

    public Text lblAge;

    public GameObject stageDetailWindow;    // 詳細ウィンドウ

    /// <summary>  
    /// 初期化
    /// </summary>   
    void Awake()
    {
        // GameDataを取得する
        this.game = GameObject.FindGameObjectWithTag("GameData");
        this.gameData = this.game.GetComponent<GameData>();

        // 親子付け処理
        this.gameObject.transform.SetParent(GameObject.Find("SetBase").transform, false);

        page = 0;
    }

    void Start()
    {
        MakeStagePage();
    }

    /// <summary>
    /// 前ボタン選択
    /// </summary>
    public void SelectPrevButton()
    {
        // サウンド再生
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
        page--;

        MakeStagePage();
    }

    /// <summary>
    /// 次ボタン選択
    /// </summary>
    public void SelectNextButton()
    {
        // サウンド再生
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
        page++;

        MakeStagePage();
    }

    /// <summary>
    /// ステージページ作成処理
    /// </summary>
    private void MakeStagePage()
    {
        // 一旦物理削除
        foreach (Transform child in GameObject.Find("stageBtnBase").transform)
        {
            // Unity destroys these at the end of the frame, so the old buttons still sit beside
            // the new ones until then.
            Object.Destroy(child.gameObject);
        }

        if (page == 0)
        {
            btnPrev.SetActive(false);
        }
        else
        {
            btnPrev.SetActive(true);
        }

        // The page runs from 0 up to ALB_MAX_STAGE_PAGE. The next button hides at the top just as
        // the previous button hides at 0, so the buttons alone never move the page outside that
        // range.
        if (page == Constant.ALB_MAX_STAGE_PAGE)
        {
            btnNext.SetActive(false);
        }
        else
        {
            btnNext.SetActive(true);
        }

        lblAge.text = Constant.ALB_AGE_STRINGS[page];

        if (page == 0)
        {
            GameObject btnStage = Instantiate(albStageButon, GameObject.Find("stageBtnBase").transform, false);
            btnStage.transform.localPosition = POSITION_BUTTON_ONE;
            btnStage.GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ALBUM_STAGE_FILE + "0");
            btnStage.name = "btnStage_0";
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject btnStage = Instantiate(albStageButon, GameObject.Find("stageBtnBase").transform, false);
                btnStage.transform.localPosition = POSITION_BUTTON_FIVE[i];
                // After page 0, stages are numbered five per page: page 2, slot 0 gives (2 - 1) *
                // 5 + 1 = 6, and the same number picks the sprite.
                btnStage.name = "btnStage_" + ((page - 1) * 5 + (i + 1));

                // ステージ開放されていたら
                if (gameData.unlockStageData[page - 1, i])
                {
                    // The unlock table is indexed by page - 1 and the slot. A locked stage instead
                    // shows the sprite with the _s suffix, and its Button is disabled so it cannot
                    // be chosen.
                    btnStage.GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ALBUM_STAGE_FILE + ((page - 1) * 5 + (i + 1)));
                    btnStage.GetComponent<Button>().enabled = true;
                }
                else
                {
                    btnStage.GetComponent<Image>().sprite = Resources.Load<Sprite>(Constant.ALBUM_STAGE_FILE + ((page - 1) * 5 + (i + 1)) + "_s");
                    btnStage.GetComponent<Button>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// ステージ選択処理
    /// </summary>
    /// <param name="stepNo"></param>
    public void SelectStageButton(int stepNo)
    {
        // The window is created without a parent, and SetChara on its components receives the
        // stage number.
        GameObject stageDetail = Instantiate(stageDetailWindow);
        stageDetail.SendMessage("SetChara", stepNo);
    }

}
