/*
 * A visual-effect component that a static spawner clones at a given position and facing,
 * optionally tinting the clone's particle systems, trails and renderers before it is shown. Each
 * clone destroys its own object after lifetime seconds. At Start, that value can be taken from a
 * particle system's duration instead of the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gfx : MonoBehaviour
{
    public bool useParticleLifetime;
    public ParticleSystem lifetimeParticle;
    public float lifetime;


    //sets stuffs manually that will be set by a specific color.
    public List<Transform> effectsToColor = new List<Transform>();

    private void Start()
    {
        if (useParticleLifetime && lifetimeParticle)
        {
            // When the flag is set and a particle system is assigned, that system's main duration
            // replaces the inspector lifetime.
            lifetime = lifetimeParticle.main.duration;
        }
    }

    private void Update()
    {
        // Schedules this whole object for destruction lifetime seconds later.
        Destroy(gameObject, lifetime);
    }

    public void SetColor(Color newColor)
    {
        if(effectsToColor.Count > 0)
        {
            // Each listed transform is tinted through the first component it has, checked in this
            // order: particle system, then trail, then any other renderer.
            foreach(Transform effect in effectsToColor)
            {
                if (effect.GetComponent<ParticleSystem>())
                {
                    // ParticleSystem.main is a struct handle, so assigning through the local copy
                    // still changes the live system.
                    var main = effect.GetComponent<ParticleSystem>().main;
                    main.startColor = newColor;
                }else if (effect.GetComponent<TrailRenderer>())
                {
                    TrailRenderer trail = effect.GetComponent<TrailRenderer>();
                    trail.startColor = newColor;
                    Color endColor = newColor;
                    // The trail fades from the full color to the same color at zero alpha.
                    endColor.a = 0;
                    trail.endColor = endColor;
                }
                else if (effect.GetComponent<Renderer>())
                {
                    // Reading .material gives this renderer its own material instance, so the
                    // shared material on other objects keeps its color.
                    effect.GetComponent<Renderer>().material.color = newColor;
                }
            }
        }
    }

    //instantiate
    public static void TriggerGfx(Gfx gfx, Vector3 position, Vector3 rotationDirection)
    {
        // The prefab is deactivated before cloning, so the clone starts inactive and its Start
        // does not run until it has been placed. The prefab is reactivated right after.
        gfx.gameObject.SetActive(false);
        GameObject synthesizeGFX = GameObject.Instantiate(gfx.gameObject);
        gfx.gameObject.SetActive(true);
        synthesizeGFX.transform.position = position;
        // LookRotation points the clone's forward axis along rotationDirection.
        synthesizeGFX.transform.rotation = Quaternion.LookRotation(rotationDirection);
        synthesizeGFX.SetActive(true);
    }

    public static void TriggerGfx(Gfx gfx, Vector3 position, Vector3 rotationDirection, Color newColor)
    {
        gfx.gameObject.SetActive(false);
        GameObject synthesizeGFX = GameObject.Instantiate(gfx.gameObject);
        gfx.gameObject.SetActive(true);
        synthesizeGFX.transform.position = position;
        synthesizeGFX.transform.rotation = Quaternion.LookRotation(rotationDirection);
        // The tint is applied while the clone is still inactive, so it is already colored on the
        // first frame it shows.
        synthesizeGFX.GetComponent<Gfx>().SetColor(newColor);
        synthesizeGFX.SetActive(true);
    }
}
