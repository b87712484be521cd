/*
 * Editor asset holding an item's code, sprite and display name.
 */
using UnityEngine;

namespace Item{
    [CreateAssetMenu(menuName = "Item/Create ItemData")]
    public class ItemData : ScriptableObject
    {
        public int itemCode;
        public Sprite image;
        public string itemName = "None";
    }
}
