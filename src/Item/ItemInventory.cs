/*
 * Counts held items, keyed by KeyItem, so every item with the same itemCode shares one ItemStack.
 * AddItem creates a stack on first use and adds one to it, RemoveItem takes one away, and
 * GetItemCount reads the count. A stack that is emptied stays in the dictionary with count zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Item{
    public class ItemInventory
    {
        private Dictionary<KeyItem,ItemStack> itemStacks = new Dictionary<KeyItem,ItemStack>();


        /// <summary>
        /// アイテムを追加(Itemを持っていなかったら追加する)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ItemStack AddItem(KeyItem item){
            if(!this.itemStacks.TryGetValue(item, out var stack)){
                stack = new ItemStack();
                this.itemStacks.Add(item, stack);
            }

            // SetItem adds one when the stack already holds an equal item; a new stack goes from 0
            // to 1, and an existing stack from 2 to 3.
            stack.SetItem(item);
            return stack;
        }

        /// <summary>
        /// アイテムを減らす
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool RemoveItem(KeyItem item){
            if(!this.itemStacks.TryGetValue(item,out var stack)) return false;
            // PopItem returns null on an empty stack, so removing from an emptied entry gives
            // false.
            return stack.PopItem() != null;
        }

        /// <summary>
        /// 持っているアイテムの個数を返す
        /// </summary>
        /// <returns></returns>
        public int GetItemCount(KeyItem item){
            if(this.itemStacks.TryGetValue(item,out var stack)){
                return stack.count;
            }
            return 0;
        }
    }
}
