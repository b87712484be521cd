/*
 * Base puzzle whose per-frame logic runs only until cleared and only while the player stands on
 * its assigned node.
 */
using Player;
using UnityEngine;

namespace Puzzle
{
    public class PuzzleBase : MonoBehaviour
    {
        [SerializeField] private MapNode puzzleAvailabileNode;
        protected bool isCleared;

        private void Update()
        {
            if (isCleared) return;
            if (PlayerController.Instance.currentNode != puzzleAvailabileNode) return;

            PuzzleUpdate();
        }
        protected virtual void PuzzleUpdate()
        {

        }

        /// <summary>
        /// By default, never reports cleared.
        /// </summary>
        public virtual bool IsCleared()
        {
            return false;
        }
    }
}
