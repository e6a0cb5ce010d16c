/*
 * Template for a stage backdrop: Spawn clones it, instantiates the model under the clone and sets
 * the skybox and fog colour; CharacterSkin reads isGrounded for its animator.
 */
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class Location : MonoBehaviour
    {
        [Header("Location Model")] public GameObject locationPrefab;

        [Header("Fog and skybox settings")]
        public Material skybox;
        public Color fogColor;

        [Header("Main Data")]
        public Data.Main mainData;

        [Header("Bonus Stats")]
        public long timeBonus;
        public float expBoost;

        public bool isGrounded = true;

        public Location Spawn()
        {
            Location location = Instantiate(this);
            location.locationPrefab = Instantiate(locationPrefab, location.transform);

            // RenderSettings is scene-wide, so the last location spawned decides sky and fog.
            RenderSettings.skybox = skybox;
            RenderSettings.fogColor = fogColor;

            return location;
        }
    }
}
