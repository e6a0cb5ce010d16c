/*
 * Serializable holder for a character's attachment transforms (head, hands, projectile spawn
 * point, feet) and body renderer, shown inline in the Inspector of the component that holds it; it
 * has no behavior.
 */
namespace TelviRio
{

    using UnityEngine;

    [System.Serializable]
    public class CharacterControllerSkinConnectors
    {
        [Header("Head")]
        public Transform headConnector;

        [Header("Hands")]
        public Transform leftHandConnector;
        public Transform rightHandConnector;

        [Space(10)]
        public Transform projectileSpawnPoint;


        [Header("Body")]
        public SkinnedMeshRenderer body;

        [Header("Feet")]
        public Transform leftFootConnector;
        public Transform rightFootConnector;

    }
}
