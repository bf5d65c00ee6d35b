/*
 * Popup showing the profile of the album history window's activeHistoryGirl. Awake finds that
 * window and parents the popup under ui_popup_place, Start fills the picture and the text fields
 * from the girl's data, and the close handler destroys it. The history window must exist when the
 * popup is created, and its active girl is read at Start, after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステータスウィンドウ。
/// </summary>
public class HistoryStatusWindow : MonoBehaviour
{
    private AlbumHistorySet albumSet;

    // 表示項目。
    public Image charaImage;
    public Text txtName;
    public Text txtBirthYear;
    public Text txtBirthMonth;
    public Text txtAge;
    public Text txtHeight;
    public Text txtWeight;
    public Text txtBust;
    public Text txtWaist;
    public Text txtHip;
    public Text txtStr;
    public Text txtInt;
    public Text txtDex;
    public Text txtApl;
    public Text txtMrl;
    public Text txtFame;

    void Awake()
    {
        this.albumSet = GameObject.Find(Constant.GO_ALBUM_HISTORY_WINDOW).GetComponent<AlbumHistorySet>();

        // 親子付け処理
        this.gameObject.transform.SetParent(GameObject.Find("ui_popup_place").transform, false);
    }

    void Start()
    {
        // 詳細画像を設定
        charaImage.sprite = Resources.Load<Sprite>(Constant.ALBUM_FILE_HISTORY_CHARA + this.albumSet.activeHistoryGirl.step.ToString("00"));

        // 各項目を表示 
        txtName.text = this.albumSet.activeHistoryGirl.name;
        txtBirthYear.text = this.albumSet.activeHistoryGirl.birthYear.ToString();
        txtBirthMonth.text = this.albumSet.activeHistoryGirl.birthMonth.ToString();
        txtAge.text = this.albumSet.activeHistoryGirl.age.ToString();
        // Body measurements show one decimal place, so 158 becomes 158.0.
        txtHeight.text = this.albumSet.activeHistoryGirl.height.ToString("f1");
        txtWeight.text = this.albumSet.activeHistoryGirl.weight.ToString("f1");
        txtBust.text = this.albumSet.activeHistoryGirl.bust.ToString("f1");
        txtWaist.text = this.albumSet.activeHistoryGirl.waist.ToString("f1");
        txtHip.text = this.albumSet.activeHistoryGirl.hip.ToString("f1");
        txtStr.text = this.albumSet.activeHistoryGirl.strength.ToString();
        txtInt.text = this.albumSet.activeHistoryGirl.intelligence.ToString();
        txtDex.text = this.albumSet.activeHistoryGirl.dextality.ToString();
        txtApl.text = this.albumSet.activeHistoryGirl.appeal.ToString();
        txtMrl.text = this.albumSet.activeHistoryGirl.moral.ToString();
        txtFame.text = this.albumSet.activeHistoryGirl.renown.ToString();
    }

    /// <summary>
    /// ステータスウィンドウを閉じる
    /// </summary>
    public void CloseStatusWindw()
    {
        Destroy(this.gameObject);
    }

}
