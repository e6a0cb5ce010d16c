/*
 * Stretches a beam effect between the point where the object was enabled and where it is now.
 * OnEnable fixes the start. Update measures the distance and direction to the current position
 * each frame. LateUpdate then uses those values to place the release effect, aim the main effect,
 * stretch transforms and particle lengths, retile materials by length and scroll the stream
 * textures. The start stays fixed until the object is enabled again, so the beam lengthens as the
 * object moves away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector; 
using UnityEngine.Diagnostics;

namespace TelviRio
{
    public class AbilityProjectileBeam : MonoBehaviour
    {
        [Title("Set origin effect of the projectile")]
        public Transform releseEffect;

        [Space(5)]
        [Title("Set Main effect of the projectile")]
        public Transform mainEffect;

        /// <summary>
        /// Holds the settings for one stream plus the swirl angle it accumulates across frames.
        /// </summary>
        [Serializable]
        public class BeamStreamEffect
        {
            public Transform streamObject;  // Object to be animated.
            public float streamSpeed;       // Speed of stream animation.

            public float swirlSpeed;        // Speed of swirl.
            public float currentSwirlSpeed; // Speed of currentSwirl that gets added by swirlSpeed.
            /// <summary>
            /// Adds swirlSpeed * 10 degrees per second to the stored angle and returns the running
            /// total, so swirlSpeed 3 gives 30 degrees each second.
            /// </summary>
            public float SwirlSpeedOutput()
            {
                currentSwirlSpeed += swirlSpeed * 10 * Time.deltaTime;
                return currentSwirlSpeed;
            }
        }

        [Space(10)]
        [Title("Material Stream Effects")]
        public List<BeamStreamEffect> beamStreamEffectObjects;

        //Beam positions.
        private Vector3 startPosition;
        private Vector3 currentPosition;
        private Vector3 middlePosition;
        private Vector3 direction;
        private float distance;

        [Space(10)]
        [TitleGroup("Set The Beam Stretch Transforms and Materials")]
        public List<Transform> beamStretchTransforms = new List<Transform>();

        [Space(5)]
        [TitleGroup("Set The Beam Stretch Transforms and Materials")]
        public List<Transform> beamStretchMaterials = new List<Transform>();

        [TitleGroup("Set The Beam Stretch Transforms and Materials")]
        public float defaultTileStretch = 1f;

        [Space(10)]
        [Title("Set Beam Particles")]
        public List<ParticleSystemRenderer> beamParticleRenderers = new List<ParticleSystemRenderer>();


        public void OnEnable()
        {
            // Captured once per enable; every later measurement is taken from this point.
            startPosition = transform.position;
        }

        /// <summary>
        /// Update Ray Trail Values
        /// </summary>
        void Update()
        {
            //Ray position.
            currentPosition = transform.position;
            middlePosition = (startPosition + currentPosition) * 0.5f;

            //Distance of the ray.
            distance = Vector3.Distance(startPosition, currentPosition);

            //Direction of the ray.
            direction = currentPosition - startPosition;
        }
        public void LateUpdate() {

            //Applies position/rotation to the FX.
            releseEffect.transform.position = startPosition;
            // The release effect stays pinned at the start and faces along the beam, while the
            // main effect only turns and keeps its own position.
            releseEffect.transform.rotation = Quaternion.LookRotation(direction);

            mainEffect.transform.rotation = Quaternion.LookRotation(direction);

            //Updated Transforms that stretch with the Ray
            UpdateStretchTransforms();

            //Update The Monitor Material That Stretches
            UpdateStretchMaterialTiling();

            //Update Particle Renderer to stretch;
            UpdateParticleBeam();

            //Update The Material Scrolling Effects
            UpdateBeamMotionEffects();
        }

        private void UpdateStretchTransforms() {
            if (beamStretchTransforms.Count > 0) {
                foreach (Transform stretchTransform in beamStretchTransforms) {
                    //Applies position/rotation to the FX.
                    stretchTransform.position = startPosition;
                    stretchTransform.rotation = Quaternion.LookRotation(direction);
                    // Only the z scale follows the beam: endpoints 4 units apart give a z scale of
                    // 4, and x and y are untouched.
                    stretchTransform.localScale = new Vector3(stretchTransform.localScale.x, stretchTransform.localScale.y, distance);
                }
            }
        }

        private void UpdateStretchMaterialTiling()
        {
            if (beamStretchMaterials.Count > 0)
            {
                foreach (Transform materialTransform in beamStretchMaterials)
                {
                    if (materialTransform.GetComponent<MeshRenderer>())
                    {
                        var renderer = materialTransform.GetComponent<Renderer>();
                        // Mesh materials tile along V and particle materials along U, each by
                        // defaultTileStretch times the length, so a stretch of 1 over 4 units
                        // repeats the texture 4 times. Reading renderer.material gives each
                        // renderer its own material instance.
                        renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x, defaultTileStretch * distance);
                    }
                    else if (materialTransform.GetComponent<ParticleSystem>())
                    {
                        var renderer = materialTransform.GetComponent<ParticleSystemRenderer>();
                        renderer.material.mainTextureScale = new Vector2(defaultTileStretch * distance, renderer.material.mainTextureScale.y);
                    }
                }
            }
        }

        private void UpdateParticleBeam()
        {
            if (beamParticleRenderers.Count > 0)
            {
                foreach (ParticleSystemRenderer particle in beamParticleRenderers)
                {
                    particle.transform.position = startPosition;
                    particle.transform.rotation = Quaternion.LookRotation(direction);
                    // lengthScale follows the distance, so stretched particles span the beam.
                    particle.lengthScale = distance;
                }
            }
        }

        private void UpdateBeamMotionEffects()
        {
            foreach (var stream in beamStreamEffectObjects)
            {
                // Mesh streams swirl around x by the accumulated angle, with y and z fixed at 90,
                // and scroll along V. Particle streams only scroll along U. Each offset moves by
                // streamSpeed per second.
                if (stream.streamObject.transform.GetComponent<MeshRenderer>())
                {
                    //Rotator Script Integrated into Update.
                    stream.streamObject.transform.localRotation = Quaternion.Euler(new Vector3(stream.SwirlSpeedOutput(), 90, 90));

                    //Material Motion
                    var renderer = stream.streamObject.transform.GetComponent<Renderer>();
                    float mainOffsetY = renderer.material.mainTextureOffset.y - stream.streamSpeed * Time.deltaTime;
                    renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x, mainOffsetY);
                }
                else if (stream.streamObject.transform.GetComponent<ParticleSystem>()) {
                    var renderer = stream.streamObject.transform.GetComponent<ParticleSystemRenderer>();
                    float mainOffsetX = renderer.material.mainTextureOffset.x - stream.streamSpeed * Time.deltaTime;
                    renderer.material.mainTextureOffset = new Vector2(mainOffsetX, renderer.material.mainTextureOffset.y);
                }
            }
        }
    }
}
