/*
 * Builds a KeyItem from the assigned ItemData once, then adds one to the manager on each click.
 */
using UnityEngine;

namespace Item
{
    public class ItemGetTest : MonoBehaviour
    {
        [SerializeField] private ItemData itemData;

        KeyItem item;

        private void Awake()
        {
            this.item = new KeyItem(this.itemData);
        }

        public void OnClick(){
            ItemPanelManager.Instance.AddItem(this.item);
        }


    }
}
