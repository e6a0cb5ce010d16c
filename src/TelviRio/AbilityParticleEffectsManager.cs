/*
 * Collects a character's ability particle systems, attaches them to matching body points of a
 * CharacterControllerSkin, and keeps their emission off until an effect is triggered. Init
 * rebuilds particleSystemList from the assigned slots, and ConnectParticles moves them onto the
 * skin. Both then stop emission across the list. The static ParticleTrigger turns one system and
 * its direct child systems on or off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelviRio
{
    public class AbilityParticleEffectsManager : MonoBehaviour
    {
        [Header("Projectile")]
        public ParticleSystem projectileParticle;

        [Header("Head")]
        public ParticleSystem headParticle;

        [Space(5)]
        [Header("Hands")]
        public ParticleSystem leftHandParticle;
        public ParticleSystem  rightHandParticles;

        [Space(5)]
        [Header("Body")]
        public ParticleSystem bodyParticle;

        [Space(5)]
        [Header("Feet")]
        public ParticleSystem leftFootParticle;
        public ParticleSystem rightFootParticle;

        /// <summary>
        /// Init rebuilds this in a fixed slot order (projectile, head, hands, body, feet) and skips
        /// empty slots. StopParticleEmissions acts only on systems in this list.
        /// </summary>
        public List<ParticleSystem> particleSystemList = new List<ParticleSystem>();

        /// <summary>
        /// characterSkin must not be null, because ConnectParticles reads its connectors without
        /// checking it.
        /// </summary>
        public void Init(CharacterControllerSkin characterSkin)
        {
            particleSystemList = new List<ParticleSystem>();

            if(projectileParticle)
            {
                particleSystemList.Add(projectileParticle);
            }

            if(headParticle)
            {
                particleSystemList.Add(headParticle);
            }

            if(leftHandParticle)
            {
                particleSystemList.Add(leftHandParticle);
            }

            if(rightHandParticles)
            {
                particleSystemList.Add(rightHandParticles);
            }

            if(bodyParticle)
            {
                particleSystemList.Add(bodyParticle);
            }

            if(leftFootParticle)
            {
                particleSystemList.Add(leftFootParticle);
            }

            if(rightFootParticle)
            {
                particleSystemList.Add(rightFootParticle);
            }

            ConnectParticles(characterSkin);

            StopParticleEmissions();
        }

        public void StopParticleEmissions()
        {
            // Only emission is turned off: particles already alive finish their lifetime, and the
            // objects stay active.
            foreach(ParticleSystem p in particleSystemList)
            {
                var particleEmission = p.emission;
                particleEmission.enabled = false;

                if(p.transform.childCount > 0)
                {
                    // Only direct children are checked; systems nested deeper keep emitting.
                    foreach (Transform particle in p.transform)
                    {
                        if(particle.GetComponent<ParticleSystem>())
                        {
                            var particleChildEmission = particle.GetComponent<ParticleSystem>().emission;
                            particleChildEmission.enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A slot moves only when both the system and the matching skin point are assigned, and it
        /// is then centred on that point. The projectile particle is never reparented.
        /// </summary>
        public void ConnectParticles(CharacterControllerSkin characterSkin)
        {
			if(headParticle && characterSkin.headConnector)
			{
				headParticle.transform.SetParent(characterSkin.headConnector);
                headParticle.transform.localPosition = Vector3.zero;
			}

			if(leftHandParticle && characterSkin.leftHandConnector)
			{
				leftHandParticle.transform.SetParent(characterSkin.leftHandConnector);
                leftHandParticle.transform.localPosition = Vector3.zero;

            }

            if(rightHandParticles && characterSkin.rightHandConnector)
			{
				rightHandParticles.transform.SetParent(characterSkin.rightHandConnector);
                rightHandParticles.transform.localPosition = Vector3.zero;

            }

            if(bodyParticle && characterSkin.bodySkinRenderer)
			{
                // The body system is not reparented. Instead its shape module points at the skin's
                // mesh renderer, so particles emit from the body surface.
                var shape = bodyParticle.shape;
				shape.skinnedMeshRenderer = characterSkin.bodySkinRenderer;
                bodyParticle.transform.localPosition = Vector3.zero;

            }

            if(leftFootParticle && characterSkin.leftFootConnector)
			{
				leftFootParticle.transform.SetParent(characterSkin.leftFootConnector);
                leftFootParticle.transform.localPosition = Vector3.zero;
            }

            if(rightFootParticle && characterSkin.rightFootConnector)
			{
				rightFootParticle.transform.SetParent(characterSkin.rightFootConnector);
                rightFootParticle.transform.localPosition = Vector3.zero;
            }

            StopParticleEmissions();
        }

        /// <summary>
        /// Does nothing for a null system. Passing true cycles the object off and on before
        /// enabling emission, which resets it. Passing false only turns off emission on the system
        /// and its direct child systems.
        /// </summary>
        public static void ParticleTrigger(ParticleSystem particleSystem, bool trigger)
        {
            if (particleSystem)
            {
                if (trigger)
                {
                    particleSystem.gameObject.SetActive(false);
                    particleSystem.gameObject.SetActive(true);
                }

                var particleEmission = particleSystem.emission;
                particleEmission.enabled = trigger;

                if(particleSystem.transform.childCount > 0)
                {
                    foreach (Transform particle in particleSystem.transform)
                    {
                        if(particle.GetComponent<ParticleSystem>())
                        {
                            var particleChildEmission = particle.GetComponent<ParticleSystem>().emission;
                            particleChildEmission.enabled = trigger;
                        }

                    }
                }


            }
        }

    }
}
