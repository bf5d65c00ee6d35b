using UnityEngine;
using System.Collections;

/// <summary>
/// The battle in AdventureProc's action scene (on actionSet). ActionBattleEnemy starts the fight
/// and deals the second card set; a normal enemy's picked card is fought out here and ends in
/// BattleWin or BattleLose, while a boss's pick goes on through ActionStepStart.
/// </summary>
public class AdventureBattleSet : MonoBehaviour {

	private AdventureProc proc;
	private bool bossFlg;

	// カードを配るまでの戦闘時間、カードを選んでからの戦闘時間
	private const float BATTLE_START_TIME = 1.0f;
	private const float BATTLE_TIME = 2.0f;

	/// <summary>
	/// 戦闘開始（boss は ボス戦）
	/// </summary>
	public void ActionBattleEnemy (bool boss) {
		proc = GameObject.Find(Constant.GO_ADV_PROC_WINDOW).GetComponent<AdventureProc>();
		bossFlg = boss;
		StartCoroutine("BattleStart");
	}

	IEnumerator BattleStart () {
		// 娘が攻撃を始める
		proc.actionChara.SendMessage("ChangeStatus", AdventureChara.CHARA_ACTION.ATTACK);
		yield return new WaitForSeconds(BATTLE_START_TIME);

		// 2枚目のカードを配る
		if (bossFlg) {
			proc.StartCoroutine("MakeSecondCardSet_Boss");
		} else {
			proc.StartCoroutine("MakeSecondCardSet_Enemy");
		}
	}

	/// <summary>
	/// 普通の敵のカードが選ばれた（AdventureCard から）
	/// </summary>
	public void FightMonster () {
		StartCoroutine("FightProc");
	}

	IEnumerator FightProc () {
		// カードをめくる
		proc.selectedCard.SendMessage("ReverseAnimation");
		yield return new WaitForSeconds(0.2f);
		foreach (Transform unselectedCard in GameObject.Find("CardSet").transform) {
			unselectedCard.gameObject.SendMessage("ReverseAnimation");
			yield return new WaitForSeconds(0.02f);
		}
		// しばらく戦う
		yield return new WaitForSeconds(BATTLE_TIME);
		// カードセットを消して結果へ
		proc.StartCoroutine("ResetCardSet");
		yield return new WaitForSeconds(0.5f);

		if (proc.activeType_Second_1 == Constant.ADV_CARDSET_2_1_TYPE.VICTORY) {
			proc.BattleWin();
		} else {
			proc.BattleLose();
		}
	}

	/// <summary>
	/// 戦闘の後片付け（AdventureProc.ResetActionSet から）
	/// </summary>
	public void BattleEnd () {
		StopAllCoroutines();
		bossFlg = false;
	}
}
