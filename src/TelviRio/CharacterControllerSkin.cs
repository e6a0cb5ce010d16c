/*
 * Holds Inspector references for a character's appearance and attachment points: a hair transform,
 * head, torso and legs renderers, head, hand and foot connectors, a projectile spawn point and a
 * body renderer. It has no behavior of its own.
 */
using Sirenix.OdinInspector;

using UnityEngine;

namespace TelviRio
{
    public class CharacterControllerSkin : MonoBehaviour
    {

        /// <summary>
        /// Odin's FoldoutGroup gathers fields with the same group name under one collapsible
        /// heading, created collapsed because the second argument is false.
        /// </summary>
        [FoldoutGroup("Character Look", false)]
        public Transform hair;

        [FoldoutGroup("Character Look", false)]
        public SkinnedMeshRenderer head;

        [FoldoutGroup("Character Look", false)]
        public SkinnedMeshRenderer torso;

        [FoldoutGroup("Character Look", false)]
        public SkinnedMeshRenderer legs;

        [FoldoutGroup("Skin Connectors", false)]
        public Transform headConnector;

        [FoldoutGroup("Skin Connectors", false)]
        [Space(5)]
        public Transform leftHandConnector;

        [FoldoutGroup("Skin Connectors", false)]
        public Transform rightHandConnector;

        [FoldoutGroup("Skin Connectors", false)]
        [Space(5)]
        public Transform projectileSpawnPoint;

        [FoldoutGroup("Skin Connectors", false)]
        [Space(5)]
        public SkinnedMeshRenderer bodySkinRenderer;

        [FoldoutGroup("Skin Connectors", false)]
        [Space(5)]
        public Transform leftFootConnector;

        [FoldoutGroup("Skin Connectors", false)]
        public Transform rightFootConnector;

    }
}
