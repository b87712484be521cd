/*
 * Holds one KeyItem and how many of it are held. SetItem adds one of the same item or replaces a
 * different item with count 1, and PopItem takes one away and clears the item at zero.
 */
namespace Item{
    public class ItemStack
    {
        public KeyItem item {get; private set;}
        //アイテムの個数
        public int count {get; private set;}

        public ItemStack()
        {
            this.item = null;
            this.count = 0;
        }

        public void SetItem(KeyItem item){
            if(item.Equals(this.item)){
                this.count++;
                return;
            }

            this.item = item;
            this.count = 1;
        }

        public KeyItem PopItem(){
            if(this.count <= 0) return null;

            KeyItem pop = this.item;
            this.count--;
            if(this.count <= 0) this.item = null;
            return pop;
        }
    }
}
