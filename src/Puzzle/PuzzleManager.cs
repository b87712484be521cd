using Item;
using UnityEngine;

namespace Puzzle
{
    public class PuzzleManager : MonoBehaviour
    {
        [SerializeField] private PuzzleBase puzzleBase;
        [SerializeField] private ItemData rewardItem;
        bool flag;

        private void Update()
        {
            if (flag) return;
            if (!puzzleBase.IsCleared()) return;

            flag = true;
            ItemPanelManager.Instance.AddItem(rewardItem);
        }
    }
}
