/*
 * Plays each scripted event at most once, when the player stands on the event's node facing its
 * direction. CheckScenario finds the first unplayed match, marks it played and starts a coroutine.
 * The coroutine waits for the player to stop, then shows the cat, opens the text window with the
 * event's messages and fades the cat out. IsPlayingScenario stays true for the whole coroutine,
 * and a check made meanwhile does nothing, so events never overlap.
 */
using Cat;
using Player;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scenario
{
    /// <summary>
    /// イベント(どのマスでどの向きのときに再生するか、ネコの画像と出るマス、メッセージ)
    /// </summary>
    [System.Serializable]
    public class ScenarioEvent
    {
        public MapNode node;
        public Direction direction;
        public int catImage;
        public MapNode catNode;
        public List<string> messages = new List<string>();
    }

    public class ScenarioManager : MonoBehaviour
    {
        public static ScenarioManager Instance { get; private set; }

        [SerializeField] private List<ScenarioEvent> events = new List<ScenarioEvent>();
        [SerializeField] private CatController cat;
        [SerializeField] private float catFadeTime = 0.5f;

        /// <summary>
        /// Holds events by reference, since ScenarioEvent does not override equality.
        /// </summary>
        HashSet<ScenarioEvent> playedEvents = new HashSet<ScenarioEvent>();

        public bool IsPlayingScenario { get; private set; }

        private void Awake()
        {
            // A destroyed Instance compares equal to null, so a manager built after a scene load
            // takes over, while a second one in the same scene removes itself.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
        }

        /// <summary>
        /// プレイヤーのいるマスと向きにまだ再生していないイベントがあれば再生する
        /// </summary>
        public void CheckScenario()
        {
            if (IsPlayingScenario) return;
            var player = PlayerController.Instance;
            var scenarioEvent = events.Find(e => e.node == player.currentNode && e.direction == player.direction && !playedEvents.Contains(e));
            if (scenarioEvent == null) return;

            // The event is marked before the coroutine starts, so it cannot match again even while
            // it is still playing.
            playedEvents.Add(scenarioEvent);
            StartCoroutine(PlayScenario(scenarioEvent));
        }

        IEnumerator PlayScenario(ScenarioEvent scenarioEvent)
        {
            IsPlayingScenario = true;
            //プレイヤーが止まってからネコをカメラに向けて出す
            while (PlayerController.Instance.IsMoving)
            {
                yield return null;
            }
            // The cat gets its image and place before it fades in, so it never appears with the
            // wrong sprite.
            cat.ChangeImage(scenarioEvent.catImage);
            cat.Move(scenarioEvent.catNode.transform.position);
            yield return cat.FadeIn(catFadeTime);
            // Returns only after the last message has been clicked away.
            yield return TextWindowsManager.Instance.Open(scenarioEvent.messages);
            yield return cat.FadeOut(catFadeTime);
            IsPlayingScenario = false;
        }
    }
}
