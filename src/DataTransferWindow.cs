/*
 * Runs a data backup window. On opening it asks NCMBClass for a transfer ID, and a Yes click
 * starts the backup. Update then polls NCMBClass.backupResultFlg each frame until it reads 1
 * (success) or 2 (failure). On success it shows the transfer ID and code held in GameData and
 * saves. Either result swaps the step-1 buttons for the step-2 ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class DataTransferWindow : MonoBehaviour {

    private GameData gameData;

    private NCMBClass ncmbClass;

    public Text txtMessage;

    public GameObject btnsStep1;
    public GameObject btnsStep2;

    /// <summary>
    /// Set by OnClickYes and cleared by Update once a result arrives, so the result message is
    /// written only once per backup.
    /// </summary>
    private bool backupFlg;

    // Use this for initialization
    void Start () {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        ncmbClass = GameObject.FindGameObjectWithTag("NCMBManager").GetComponent<NCMBClass>();

        ncmbClass.MakeTransferID();
    }

    public void OnClickYes()
    {
        backupFlg = true;
        ncmbClass.BackupDataToNCMB();
    }
    public void OnClickClose()
    {
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        // Any backupResultFlg other than 1 or 2 leaves the flag set, so polling continues on the
        // next frame.
        if (backupFlg)
        {
            //バックアップ成功
            if (ncmbClass.backupResultFlg == 1)
            {
                backupFlg = false;
                StringBuilder sb = new StringBuilder();
                sb.Append("データのバックアップが成功しました。\r\n");
                sb.Append("引き継ぎID：").Append(gameData.dbTransferID).Append("\r\n");
                sb.Append("引き継ぎコード：").Append(gameData.dbTransferCode).Append("\r\n");
                sb.Append("\r\n※引き継ぎID、引き継ぎコードは\r\n忘れずに控えてください。");
                txtMessage.text = sb.ToString();
                btnsStep1.SetActive(false);
                btnsStep2.SetActive(true);

                gameData.Save();
            }

            //バックアップ失敗
            if (ncmbClass.backupResultFlg == 2)
            {
                backupFlg = false;
                StringBuilder sb = new StringBuilder();
                sb.Append("引き継ぎが失敗しました。\r\n再度引き継ぎを行ってください。");
                txtMessage.text = sb.ToString();
                btnsStep1.SetActive(false);
                btnsStep2.SetActive(true);
            }
        }
    }
}
