/*
 * Fills up to five choice buttons from an event row and reports the clicked one to EventManager.
 * SetChoicesData splits the choices text on '/', labels each button from its entry, and hides
 * buttons whose entry is "-" or missing. Choices_Click plays the select sound, passes the choice
 * number to the EventWindow's EventManager, and destroys this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventChoices : MonoBehaviour {
    //------------------------------
    //スプレッドシート関連
    private EventData.Param eventDataParam;
    public GameObject choices_1;
    public GameObject choices_2;
    public GameObject choices_3;
    public GameObject choices_4;
    public GameObject choices_5;

    public void SetChoicesData(EventData.Param occurEventData)
    {
        eventDataParam = occurEventData;
        // Entries 0 and 1 are read without a length check, so the text needs at least two
        // '/'-separated entries. For example, "Yes/No" labels two buttons and hides the other
        // three, and "A/-/C" hides the second button.
        string[] choicesText = eventDataParam.choices.Split('/');

        //================================================
        //選択肢の１番目
        //「-」なら非表示に
        if (choicesText[0] != "-")
        {
            choices_1.transform.Find("choices_1_txt").GetComponent<Text>().text = choicesText[0];
        }
        else
        {
            choices_1.SetActive(false);
        }

        //================================================
        //選択肢の２番目
        //「-」なら非表示に
        if (choicesText[1] != "-")
        {
            choices_2.transform.Find("choices_2_txt").GetComponent<Text>().text = choicesText[1];
        }
        else
        {
            choices_2.SetActive(false);
        }

        //================================================
        //選択肢の３番目
        //３番目の選択肢がある場合
        if (choicesText.Length >= 3)
        {
            if (choicesText[2] != "-")
            {
                choices_3.transform.Find("choices_3_txt").GetComponent<Text>().text = choicesText[2];
            }
            else
            {
                choices_3.SetActive(false);
            }
        }
        else
        {
            // A missing third entry hides the button the same way "-" does; the fourth and fifth
            // entries follow the same rule.
            choices_3.SetActive(false);
        }

        //================================================
        //選択肢の４番目
        //４番目の選択肢がある場合
        if (choicesText.Length >= 4)
        {
            if (choicesText[3] != "-")
            {
                choices_4.transform.Find("choices_4_txt").GetComponent<Text>().text = choicesText[3];
            }
            else
            {
                choices_4.SetActive(false);
            }
        }
        else
        {
            choices_4.SetActive(false);
        }

        //================================================
        //選択肢の５番目
        //５番目の選択肢がある場合
        if (choicesText.Length >= 5)
        {
            if (choicesText[4] != "-")
            {
                choices_5.transform.Find("choices_5_txt").GetComponent<Text>().text = choicesText[4];
            }
            else
            {
                choices_5.SetActive(false);
            }
        }
        else
        {
            choices_5.SetActive(false);
        }
    }

    public void Choices_Click(int choiceNo)
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.SELECT, 0.7f);
        // choiceNo is passed to ChoiseResult unchanged. An object named EventWindow must exist, or
        // Find returns null and this line throws. The panel itself is removed at the end of the
        // frame.
        GameObject.Find("EventWindow").GetComponent<EventManager>().ChoiseResult(choiceNo);
        Destroy(gameObject);
    }
}
