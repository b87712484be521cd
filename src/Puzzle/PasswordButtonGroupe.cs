/*
 * Clears the puzzle once the concatenated button word numbers equal the stored password string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Puzzle
{
    public class PasswordButtonGroupe : PuzzleBase
    {
        [SerializeField] private List<PasswordButton> buttons;
        [SerializeField] private List<string> wordList;
        [SerializeField] private string password;

        private void Awake()
        {
            foreach(PasswordButton b in buttons)
            {
                b.SetWordList(wordList);
            }
        }
        public bool IsSuccess()
        {
            return password.Equals(GetPass());
        }
        protected override void PuzzleUpdate()
        {
            // Stays cleared afterwards, because the base class stops calling this once isCleared
            // is set.
            if (IsSuccess()) isCleared = true;
        }
        public override bool IsCleared()
        {
            return isCleared;
        }
        public string GetPass()
        {
            // Joins each button's wordNumber in list order, e.g. 1, 0, 3 gives "103". The list
            // must be non-empty, since unseeded Aggregate throws on an empty sequence.
            return buttons.Select(b => b.wordNumber.ToString()).Aggregate((i, j) => i + j);
        }
    }
}
