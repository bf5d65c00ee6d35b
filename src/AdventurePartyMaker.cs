/*
 * Builds the set of parties offered for a month from the localized party sheet. Start creates the
 * first set once, guarded by the save flag fistPartyFlg. Each later refresh calls
 * ResetAdventureParty and then MakeAdventureParty. Parties are drawn without repeats, and each
 * gets a random objective and recruit type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// その月に冒険へ誘ってくれるパーティーを作る（GameManagerのオブジェクト、PassTimeから呼ばれる）。
/// </summary>
public class AdventurePartyMaker : MonoBehaviour {

	// 1か月に募集されるパーティーの数
	private const int PARTY_NUM = 3;

	/// <summary>
	/// Its sheets are indexed by the LocalizeData.localType on the GameData object.
	/// </summary>
	public AdvPartyData advPartyData;

	private GameData gameData;

	void Start () {
		gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

		// 初めての月はまだパーティーがないので作っておく
		if (!gameData.saveAdvPartyData.fistPartyFlg) {
			gameData.saveAdvPartyData.fistPartyFlg = true;
			ResetAdventureParty();
			MakeAdventureParty();
		}
	}

	/// <summary>
	/// MakeAdventureParty only appends, so this must run first or earlier months' parties stay in
	/// the list.
	/// </summary>
	public void ResetAdventureParty () {
		gameData.saveAdvPartyData.partys = new ArrayList();
	}

	// 同じパーティーが重ならないように選ぶ
	public void MakeAdventureParty () {
		// Works on a copy so that removing drawn rows never changes the sheet data itself.
		List<AdvPartyData.Param> pool = new List<AdvPartyData.Param>(advPartyData.sheets[gameData.GetComponent<LocalizeData>().localType].list);

		// Stops early when the pool runs out; a sheet with 2 rows yields 2 parties, not 3.
		for (int i = 0; i < PARTY_NUM && pool.Count > 0; i++) {
			int poolIndex = Random.Range(0, pool.Count);

			SaveAdvPartyData.PartyData party = new SaveAdvPartyData.PartyData();
			party.partyDetail = pool[poolIndex];
			// The integer Random.Range excludes its upper bound, so this gives 0..1 for the two
			// objectives; adding an enum member widens the range automatically.
			party.objective = Random.Range(0, System.Enum.GetValues(typeof(Constant.ADV_OBJECTIVE)).Length);
			party.recruit = Random.Range(0, System.Enum.GetValues(typeof(Constant.ADV_RECRUIT)).Length);
			gameData.saveAdvPartyData.partys.Add(party);

			// Removing the drawn row is what keeps the same party from appearing twice in one
			// month.
			pool.RemoveAt(poolIndex);
		}
	}
}
