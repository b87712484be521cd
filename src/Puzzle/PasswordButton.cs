/*
 * A puzzle button that steps through a shared word list, one word per click, and shows the current
 * word. SetWordList must come before any OnClick, since it supplies the list and resets to word 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Puzzle
{
    public class PasswordButton : MonoBehaviour
    {
        [SerializeField] private Text wordText;
        private List<string> wordList;

        public int wordNumber { get; private set; }

        public void SetWordList(List<string> words)
        {
            wordList = words;
            wordNumber = 0;
            wordText.text = wordList[wordNumber];
        }
        public void OnClick()
        {
            // Wraps around: with three words, word 2 goes back to 0.
            wordNumber = (wordNumber + 1) % wordList.Count;
            wordText.text = wordList[wordNumber];
        }
    }
}
