/*
 * Item identity used at runtime, carrying a name and a sprite, built directly or from an ItemData.
 * Equality and hash use only itemCode, so two instances with the same code act as the same
 * dictionary key even if their names or images differ.
 */
using UnityEngine;


namespace Item
{
    public class KeyItem
    {
        //一意に判断するための情報
        public int itemCode;

        public string name;
        public Sprite image;

        public KeyItem(int itemCode, string name, Sprite image)
        {
            this.itemCode = itemCode;
            this.name = name;
            this.image = image;
        }

        public KeyItem(ItemData itemData) : this(itemData.itemCode, itemData.itemName, itemData.image){}

        /// <summary>
        /// 同じかどうかを判断するメソッド(アプリケーション内でユニークであることを想定している)
        /// </summary>
        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a subclass instance with the same code is
            // not equal.
            if ((obj == null) || !this.GetType().Equals(obj.GetType())) return false;
            return this.itemCode == ((KeyItem)obj).itemCode;
        }

        /// <summary>
        /// ハッシュコードを返す(アプリケーション内でユニークであることを想定している)
        /// </summary>
        public override int GetHashCode()
        {
            return this.itemCode;
        }
    }
}
