using UnityEngine;
using System.Collections;

/// <summary>
/// What one adventure earned, added up stage by stage by AdventureProc and handed over by the
/// result window. Amounts grow with the girl's growth stage; the objective doubles its own kind of
/// gain (renown for MONSTER, money for TREASURE) and the recruit picks the stat a won battle raises.
/// </summary>
public class AdventureResultData : MonoBehaviour {

	// インスペクター設定
	public ItemData itemData;	// アイテムデータファイル（宝箱のアイテム）

	// 冒険の条件
	public int stage;		// Constant.GROWTH_STAGE
	public int objective;	// Constant.ADV_OBJECTIVE
	public int recruit;		// Constant.ADV_RECRUIT

	// 結果
	public int winCount;
	public int loseCount;
	public int money;
	public int renown;
	public int strength;
	public int intelligence;
	public int dextality;
	public int appeal;
	public int moral;
	public int fatigue;
	public ArrayList items = new ArrayList();	// ItemData.Param

	// 基本値（段階が1つ上がるごとに1倍ずつ増える）
	private const int BATTLE_RENOWN = 2;
	private const int BATTLE_STATUS = 2;
	private const int BATTLE_MONEY = 30;
	private const int BOSS_RENOWN = 6;
	private const int BOSS_STATUS = 5;
	private const int BOSS_MONEY = 100;
	private const int TREASURE_MONEY = 100;
	private const int LOSE_FATIGUE = 10;
	private const int TRAP_FATIGUE = 10;

	/// <summary>
	/// 冒険の条件をセットして結果を空にする
	/// </summary>
	public void SetupAdvResultData (int stage, int objective, int recruit) {
		this.stage = stage;
		this.objective = objective;
		this.recruit = recruit;

		winCount = 0;
		loseCount = 0;
		money = 0;
		renown = 0;
		strength = 0;
		intelligence = 0;
		dextality = 0;
		appeal = 0;
		moral = 0;
		fatigue = 0;
		items = new ArrayList();
	}

	// 段階による倍率（STAGE0で1倍）
	private int Rate () {
		return stage + 1;
	}

	// 戦闘勝利
	public void BattleWin () {
		winCount++;
		AddBattleResult(BATTLE_RENOWN, BATTLE_STATUS, BATTLE_MONEY);
	}

	// ボスに勝利
	public void BattleBossWin () {
		winCount++;
		AddBattleResult(BOSS_RENOWN, BOSS_STATUS, BOSS_MONEY);
	}

	// 戦闘敗北
	public void BattleLose () {
		loseCount++;
		fatigue += LOSE_FATIGUE;
	}

	// 宝箱：お金
	public void TreasureMoney () {
		int add = TREASURE_MONEY * Rate();
		if (objective == (int)Constant.ADV_OBJECTIVE.TREASURE) {
			add *= 2;
		}
		money += add;
	}

	/// <summary>
	/// 宝箱：アイテム。drop_stage（1から、0は落ちない）が今の段階+1以下のアイテムから1つ。
	/// 該当がなければお金になる。
	/// </summary>
	public void TreasureItem () {
		ArrayList dropItems = new ArrayList();
		foreach (ItemData.Param param in itemData.sheets[0].list) {
			if (param.drop_stage > 0 && param.drop_stage <= stage + 1) {
				dropItems.Add(param);
			}
		}

		if (dropItems.Count == 0) {
			TreasureMoney();
			return;
		}
		items.Add(dropItems[Random.Range(0, dropItems.Count)]);
	}

	// 宝箱：罠
	public void TreasureTrap () {
		fatigue += TRAP_FATIGUE;
	}

	// 戦闘の成果（目的がモンスター退治なら名声2倍、起用で上がる能力が決まる）
	private void AddBattleResult (int addRenown, int addStatus, int addMoney) {
		addRenown *= Rate();
		if (objective == (int)Constant.ADV_OBJECTIVE.MONSTER) {
			addRenown *= 2;
		}
		renown += addRenown;
		money += addMoney * Rate();

		addStatus *= Rate();
		switch (recruit) {
		case (int)Constant.ADV_RECRUIT.FIG:
			strength += addStatus;
			break;
		case (int)Constant.ADV_RECRUIT.MAG:
			intelligence += addStatus;
			break;
		case (int)Constant.ADV_RECRUIT.RNG:
			dextality += addStatus;
			break;
		case (int)Constant.ADV_RECRUIT.BRD:
			appeal += addStatus;
			break;
		case (int)Constant.ADV_RECRUIT.CLR:
			moral += addStatus;
			break;
		}
	}
}
