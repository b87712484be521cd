using UnityEngine;


namespace Item{
    /// <summary>
    /// On each click, takes one of the assigned ItemData's item out of the manager's inventory.
    /// </summary>
    public class ItemUseTest : MonoBehaviour
    {
        [SerializeField] private ItemData itemData;

        KeyItem item;

        private void Awake()
        {
            this.item = new KeyItem(this.itemData);
        }

        public void OnClick(){
            ItemPanelManager.Instance.UseItem(this.item, true);
        }


    }
}
