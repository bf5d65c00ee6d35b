/*
 * Board showing today's login reward image. It ignores close taps until its text animation has run
 * for 1.2 s, then closes both itself and the LoginBonusSet window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoginBonusFront : MonoBehaviour {

    public Sprite[] bonusImages;
    public Image icon;
    private bool animeFlg;
    public Animator textAnime;

    void Awake()
    {
        transform.SetParent(GameObject.Find("Set_UI").transform, false);
    }

    public void SetToDayBonus(int day)
    {
        // day is 0-based and indexes bonusImages directly.
        icon.sprite = bonusImages[day];
        StartCoroutine("ProcAnimetion");
    }

    IEnumerator ProcAnimetion()
    {
        yield return new WaitForSeconds(0.2f);
        textAnime.SetTrigger("Animation");
        yield return new WaitForSeconds(1.0f);
        animeFlg = true;
    }

    //ウィンドウを閉じる
    public void CloseLoginBonus()
    {
        if (animeFlg)
        {
            // LoginBonusSet is the name LoginBonus gives itself in Awake.
            GameObject.Find("LoginBonusSet").GetComponent<LoginBonus>().DestroyBonusWindow();
            Destroy(gameObject);
        }
    }
}
