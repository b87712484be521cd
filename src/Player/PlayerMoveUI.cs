/*
 * Greys out the movement buttons whenever the player is animating or a scenario is playing, and
 * forwards button clicks to the player controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class PlayerMoveUI : MonoBehaviour
    {
        public static PlayerMoveUI Instance { get; private set; }
        [SerializeField] private List<Button> buttons = new List<Button>();

        /// <summary>
        /// Mirrors the buttons' current state, so Update only rewrites them when the state has to
        /// change.
        /// </summary>
        bool isEnable = true;


        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
        }
        private void Update()
        {
            if (isEnable)
            {
                if (PlayerController.Instance.IsMoving || Scenario.ScenarioManager.Instance.IsPlayingScenario)
                {
                    DisableButtons();
                }
            }
            else
            {
                if (!PlayerController.Instance.IsMoving && !Scenario.ScenarioManager.Instance.IsPlayingScenario)
                {
                    EnableButtons();
                }
            }
        }
        public void EnableButtons()
        {
            isEnable = true;
            foreach (var b in buttons)
            {
                b.interactable = true;
            }
        }
        /// <summary>
        /// When called from outside, this lasts only until the next Update, which re-enables the
        /// buttons unless the player is moving or a scenario plays.
        /// </summary>
        public void DisableButtons()
        {
            isEnable = false;
            foreach (var b in buttons)
            {
                b.interactable = false;
            }
        }


        /// <summary>
        /// No IsMoving check is needed here because PlayerController ignores actions while it is
        /// moving.
        /// </summary>
        public void OnClickStraight()
        {
            PlayerController.Instance.MovePosition();
        }
        public void OnClickLeft()
        {
            PlayerController.Instance.TurnLeft();
        }
        public void OnClickRight()
        {
            PlayerController.Instance.TurnRight();
        }


    }
}
