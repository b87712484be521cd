/*
 * Moves the player between linked map nodes and turns it in quarter steps. Each public action is
 * ignored while IsMoving is set. It updates currentNode or direction at once, starts a coroutine
 * that animates the transform, then asks the scenario manager to check for a scenario. Other
 * components read IsMoving to block input.
 */
using Scenario;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public class PlayerController : MonoBehaviour
    {
        public static PlayerController Instance { get; private set; }

        public MapNode currentNode;
        public Direction direction;

        [SerializeField] private float moveTime = 0.5f;
        [SerializeField] private AnimationCurve moveCurve;

        public bool IsMoving { get; private set; }

        AudioSource audioSource;
        [SerializeField] private AudioClip ashioto;
        /// <summary>
        /// Keeps the first instance as the singleton and destroys the whole game object of any
        /// later one.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;

            audioSource = GetComponent<AudioSource>();

        }
        void Start()
        {
            transform.position = currentNode.transform.position;
            ScenarioManager.Instance.CheckScenario();
        }

        public void MovePosition()
        {
            if (IsMoving) return;
            // A missing neighbour in the facing direction leaves the player in place, but the
            // scenario check below still runs.
            switch (direction)
            {
                case Direction.North:
                    ChangeCurrentNode(currentNode.nNode);
                    break;
                case Direction.East:
                    ChangeCurrentNode(currentNode.eNode);
                    break;
                case Direction.Sourth:
                    ChangeCurrentNode(currentNode.sNode);
                    break;
                case Direction.West:
                    ChangeCurrentNode(currentNode.wNode);
                    break;
            }
            ScenarioManager.Instance.CheckScenario();
        }
        void ChangeCurrentNode(MapNode node)
        {
            if (node != null)
            {
                // currentNode changes immediately, so code reading it sees the destination while
                // the animation is still running.
                StartCoroutine(MoveCoroutine(node.transform.position));
                currentNode = node;
                audioSource.PlayOneShot(ashioto);
            }
        }
        public void TurnRight()
        {
            if (IsMoving) return;
            // Wraps from West back to North; other values step to the next enum value.
            if (direction == Direction.West)
            {
                direction = Direction.North;
            }
            else
            {
                direction = (Direction)((int)direction + 1);
            }
            StartCoroutine(TurnCoroutine(Quaternion.AngleAxis(90, Vector3.up)));
            ScenarioManager.Instance.CheckScenario();
        }
        public void TurnLeft()
        {
            if (IsMoving) return;
            if (direction == Direction.North)
            {
                direction = Direction.West;
            }
            else
            {
                direction = (Direction)((int)direction - 1);
            }
            StartCoroutine(TurnCoroutine(Quaternion.AngleAxis(-90, Vector3.up)));
            ScenarioManager.Instance.CheckScenario();
        }


        IEnumerator MoveCoroutine(Vector3 target)
        {
            IsMoving = true;
            var startPos = transform.position;
            float t = 0;
            // Eases along moveCurve over about moveTime seconds, then snaps exactly onto the
            // target; for example, 0.5 seconds at 60 fps is about 30 frames.
            while (t <= 1)
            {
                transform.position = Vector3.Lerp(startPos, target, moveCurve.Evaluate(t));
                yield return null;
                t += Time.deltaTime / moveTime;
            }
            transform.position = target;
            IsMoving = false;
        }
        IEnumerator TurnCoroutine(Quaternion target)
        {

            IsMoving = true;
            var startRot = transform.rotation;
            // Right-multiplying applies the quarter turn about the player's own up axis, relative
            // to its current facing.
            target = startRot * target;
            float t = 0;
            while (t <= 1)
            {
                transform.rotation = Quaternion.Lerp(startRot, target, moveCurve.Evaluate(t));
                yield return null;
                // Doubling the step makes a turn take half of moveTime, e.g. 0.25 seconds when
                // moveTime is 0.5.
                t += Time.deltaTime / moveTime * 2f;
            }
            transform.rotation = target;

            IsMoving = false;
        }

    }
}
