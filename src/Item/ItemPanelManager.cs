/*
 * Singleton that owns the ItemInventory, keeps one ItemContent row per held item under
 * contentParent, and tracks the selected item. AddItem updates the inventory, creates or reuses a
 * row, and opens a text window announcing the item. UseItem checks for or takes away one item,
 * deletes the row when the count reaches zero, and clears the selection if it was that item.
 * OnClick toggles the selection and refreshes every row so the highlight follows it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Item{
    public class ItemPanelManager : MonoBehaviour
    {
        public static ItemPanelManager Instance {get; private set; }

        [SerializeField] private Transform contentParent;
        [SerializeField] private ItemContent itemContentPrefab;

        public KeyItem NowSelectedItem {get; private set;}
        private Dictionary<KeyItem,ItemContent> itemPanelDictionary;

        private void Awake() {
            // A later instance destroys its own GameObject and leaves the first one as Instance.
            if(Instance != null) {
                Destroy(this.gameObject);
                return;
            }

            Instance = this;

            ItemInventory = new ItemInventory();

            itemPanelDictionary = new Dictionary<KeyItem, ItemContent>();
        }

        public void OnClick(KeyItem item){
            // Clicking the selected item again clears the selection.
            if(item.Equals(this.NowSelectedItem)){
                this.NowSelectedItem = null;
            }else{
                this.NowSelectedItem = item;
            }

            foreach(var content in this.itemPanelDictionary.Values){
                content.UpdateView();
            }
        }

        public void AddItem(KeyItem item){
            var stack = this.ItemInventory.AddItem(item);

            // The null check also catches a row whose GameObject Unity has destroyed, and a fresh
            // row is made in its place.
            if(!itemPanelDictionary.TryGetValue(item, out var content) || content == null){
                content = Instantiate(itemContentPrefab ,this.contentParent);
                this.itemPanelDictionary.Add(item, content);
            }

            content.SetItemStack(stack);

            var message = new List<string>();
            message.Add($"{item.name} をてにいれた");

            StartCoroutine(Scenario.TextWindowsManager.Instance.Open(message));

        }

        public void AddItem(ItemData item)
        {
            AddItem(new KeyItem(item));
        }

        public bool UseItem(KeyItem item, bool isRemove){
            bool successUse = false;
            if(isRemove){
                successUse = this.ItemInventory.RemoveItem(item);
            }else{
                // Without removal, the use succeeds when at least one of the item is held.
                successUse = (this.ItemInventory.GetItemCount(item) >= 1);
            }

            if(itemPanelDictionary.TryGetValue(item, out var content)){
                // At zero the row and its dictionary entry go away; otherwise the row only
                // refreshes its count.
                if(this.ItemInventory.GetItemCount(item) <= 0){
                    Destroy(content.gameObject);
                    this.itemPanelDictionary.Remove(item);

                    if(item.Equals(NowSelectedItem)){
                        this.NowSelectedItem = null;
                    }
                }else{
                    content.UpdateView();
                }
            }

            return successUse;
        }

        public ItemInventory ItemInventory {get; private set;}
    }
}
