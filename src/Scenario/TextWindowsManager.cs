/*
 * Shows lists of messages in one window, one message per click. Open first waits while the window
 * is already showing another list, then shows each message until OnClick sets the flag, and hides
 * the window after the last one. isClicked is cleared before each message, so a click made earlier
 * never skips one. An empty list opens and closes the window at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario
{
    public class TextWindowsManager : MonoBehaviour
    {
        public static TextWindowsManager Instance { get; private set; }

        [SerializeField] private GameObject window;
        [SerializeField] private Text messageText;

        bool isClicked;

        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;

            // The window starts hidden; Open's wait on activeSelf depends on this.
            window.SetActive(false);
        }

        /// <summary>
        /// メッセージを順番に表示(クリックで次へ、最後のあとで閉じる、ほかのメッセージの表示中は待つ)
        /// </summary>
        /// <param name="messages">表示するメッセージ</param>
        public IEnumerator Open(List<string> messages)
        {
            while (window.activeSelf)
            {
                yield return null;
            }
            window.SetActive(true);
            foreach (var message in messages)
            {
                messageText.text = message;
                isClicked = false;
                while (!isClicked)
                {
                    yield return null;
                }
            }
            window.SetActive(false);
        }

        public void OnClick()
        {
            isClicked = true;
        }
    }
}
