/*
 * Holds the MyItemData shown in one buy-sheet row for later lookup.
 */
using UnityEngine;

public class ShopItemData : MonoBehaviour {
    public SaveData.MyItemData shopItem;
}
