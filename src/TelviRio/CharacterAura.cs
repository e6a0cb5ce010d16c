/*
 * Controls a character's aura through tiered particle layers and optional recolouring. Enable
 * switches on every layer at or below a level, and Disable switches all layers off. The colour
 * methods rewrite the start colour or colour over lifetime of the listed systems. Each method logs
 * a message and does nothing when its list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelviRio
{
    public class CharacterAura : MonoBehaviour
    {
        [Tooltip("Setup particle systems to enable and disable")]
        public List<AuraLevel> auraLevels;
        [Tooltip("Setup particle systems that can be recolored")]
        public List<ParticleSystem> particlesToColor;
        [Tooltip("Setup particle systems that can be scaled")]
        public List<ParticleSystem> particlesToScale;

        /// <summary>
        /// Levels add up. With layers at 1, 2 and 3, Enable(2) turns on 1 and 2, and layer 3 stays
        /// on if it was already on.
        /// </summary>
        public void Enable(long level)
        {
            if (auraLevels.Count > 0)
            {
                foreach (AuraLevel aura in auraLevels)
                {
                    if (aura.level <= level)
                    {
                        aura.SetActive(true);
                    }
                }
            }
            else
            {
                Debug.LogError(this.transform.name + "No particle layers fount!");
            }
        }

        public void Disable()
        {
            if (auraLevels.Count > 0)
            {
                foreach (AuraLevel aura in auraLevels)
                {
                    aura.SetActive(false);
                }
            }
            else
            {
                Debug.LogError(this.transform.name + "No particle layers fount!");
            }
        }

        public void SetColor(Color newColor)
        {
            if (particlesToColor.Count > 0)
            {
                foreach (ParticleSystem ps in particlesToColor)
                {
                    var main = ps.main;
                    // startColor applies to particles emitted from now on; particles already alive
                    // keep their colour.
                    main.startColor = newColor;

                }

            }
            else
            {
                Debug.Log(this.transform.name + "No particles to color found!");
            }
        }

        public void SetColorGradient(Gradient newColor)
        {
            if (particlesToColor.Count > 0)
            {
                foreach (ParticleSystem ps in particlesToColor)
                {
                    var colorOverLifetime = ps.colorOverLifetime;
                    colorOverLifetime.color = newColor;

                }

            }
            else
            {
                Debug.Log(this.transform.name + "No particles to color found!");
            }
        }





    }

    [System.Serializable]
    public class AuraLevel
    {
        /// <summary>
        /// Compared with the argument of CharacterAura.Enable: this layer turns on when its level
        /// is less than or equal to that value.
        /// </summary>
        public long level;
        public List<ParticleSystem> particleEffects;

        /// <summary>
        /// Play is called in both cases, so disabling leaves the system running with emission off
        /// and lets live particles fade out.
        /// </summary>
        public void SetActive(bool enable)
        {
            if (particleEffects.Count > 0)
            {
                foreach (ParticleSystem particle in particleEffects)
                {
                    particle.Play();
                    var particleEmission = particle.emission;
                    particleEmission.enabled = enable;
                }
            }
            else
            {
                Debug.Log("There are no particle effects found in Aura Level " + level);
            }

        }
    }
}
