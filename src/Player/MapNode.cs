/*
 * Compass-linked waypoints the player steps between.
 */
using UnityEngine;

namespace Player
{
    public class MapNode : MonoBehaviour
    {
        public MapNode nNode;
        public MapNode sNode;
        public MapNode eNode;
        public MapNode wNode;

        /// <summary>
        /// Inspector edits write the reverse link onto each neighbour, so linking one side links
        /// both.
        /// </summary>
        private void OnValidate()
        {
            if (nNode != null) nNode.sNode = this;
            if (sNode != null) sNode.nNode = this;
            if (eNode != null) eNode.wNode = this;
            if (wNode != null) wNode.eNode = this;
        }
    }
}
