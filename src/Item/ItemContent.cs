/*
 * One row of the item list UI, showing an ItemStack's name, image and count, and tinting its
 * background when its item is the manager's selected item. ItemPanelManager creates the row,
 * passes a stack through SetItemStack, and calls UpdateView again whenever the selection or the
 * count changes. OnClick hands the click to the manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Item
{
    public class ItemContent : MonoBehaviour
    {
        [SerializeField] private Text itemNameText;
        [SerializeField] private Text countText;
        [SerializeField] private Image itemImage;
        [SerializeField] private Image baseImage;

        private Color defaultColor;
        [SerializeField] private Color selectedColor;

        ItemStack itemStack;

        private void Awake()
        {
            // The background color from the prefab is kept so that the selection tint can be
            // undone.
            defaultColor = baseImage.color;
        }

        public void SetItemStack(ItemStack itemStack)
        {
            this.itemStack = itemStack;
            UpdateView();
        }

        public void UpdateView()
        {
            // A count of one shows no number, while a count of 3 shows "x3".
            if(this.itemStack.count > 1){
                this.countText.text = $"x{this.itemStack.count}";
            }else{
                this.countText.text = "";
            }

            this.itemNameText.text = this.itemStack.item.name;
            this.itemImage.sprite = this.itemStack.item.image;

            // Equals compares item codes, and a null NowSelectedItem gives false, so the row
            // returns to the default color.
            if(this.itemStack.item.Equals(ItemPanelManager.Instance.NowSelectedItem)){
                this.baseImage.color = this.selectedColor;
            }else{
                this.baseImage.color = this.defaultColor;
            }
        }

        public void OnClick(){
            ItemPanelManager.Instance.OnClick(this.itemStack.item);
        }

    }
}
