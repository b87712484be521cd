/*
 * Polls a puzzle each frame and adds its reward item to the item panel exactly once after it
 * reports cleared.
 */
using Item;
using UnityEngine;

namespace Puzzle
{
    public class PuzzleManager : MonoBehaviour
    {
        [SerializeField] private PuzzleBase puzzleBase;
        [SerializeField] private ItemData rewardItem;
        bool isRewarded;

        private void Update()
        {
            if (isRewarded) return;
            if (!puzzleBase.IsCleared()) return;

            isRewarded = true;
            ItemPanelManager.Instance.AddItem(rewardItem);
        }
    }
}
