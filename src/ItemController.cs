using UnityEngine;

/// <summary>
/// Bag helper on the GameData object: counts, icons and putting items into the bag.
/// </summary>
public class ItemController : MonoBehaviour {

	// インスペクター設定
	public ItemData itemData;	// アイテムデータファイル

	// GameDataは同じオブジェクトにある（付ける順番に関係なく取れるように毎回取る）
	private GameData gameData {
		get { return GetComponent<GameData>(); }
	}

	// カバンの中のアイテム数
	public int GetItemCountInBag () {
		return gameData.itemList.Count;
	}

	/// <summary>
	/// True while the bag still has room for one more item; callers refuse the item when false.
	/// </summary>
	public bool HasBagSpace () {
		return gameData.itemList.Count < gameData.maxCarry;
	}

	// 持ち物のアイテムNoからアイコンを取る
	public Sprite GetItemSprite (long equipItemNo) {
		foreach (SaveData.MyItemData item in gameData.itemList) {
			if (item.itemNo == equipItemNo) {
				return Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + item.itemDetail.icon);
			}
		}
		// Null when no owned item has that number.
		return null;
	}

	// アイテムコードからアイコンを取る
	public Sprite GetItemSpriteFromCD (int itemCd) {
		foreach (ItemData.Param param in itemData.sheets[0].list) {
			if (param.item_cd == itemCd) {
				return Resources.Load<Sprite>(Constant.ICON_ITEM_DIR + param.icon);
			}
		}
		return null;
	}

	/// <summary>
	/// Puts a copy of the item into the bag under a fresh item number, so a shop row bought twice
	/// never gives two entries sharing one object. Numbers start at 1: 0 means "nothing equipped".
	/// </summary>
	public void LootItemToBag (SaveData.MyItemData lootItem) {
		gameData.uniqueItemNo++;

		SaveData.MyItemData item = new SaveData.MyItemData();
		item.itemNo = gameData.uniqueItemNo;
		item.itemDetail = lootItem.itemDetail;
		gameData.itemList.Add(item);

		// 図鑑の発見フラグ（アイテムコード1がindex 0）
		int index = lootItem.itemDetail.item_cd - 1;
		if (index >= 0 && index < gameData.itemCompAry.Length) {
			gameData.itemCompAry[index] = true;
		}
	}
}
