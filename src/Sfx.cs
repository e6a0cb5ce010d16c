/*
 * Plays a one-shot sound. The static spawner clones a prefab at a position with a set volume, the
 * clone plays its AudioSource on Start, and it destroys its own object once playback stops.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Sfx : MonoBehaviour
{
    AudioSource clip;

    void Start()
    {
        clip = GetComponent<AudioSource>();
        clip.Play();
    }

    void Update()
    {
        if (!clip.isPlaying)
        {
            Destroy(gameObject);
        }
    }

    //instantiate
    public static void TriggerSfx(Sfx sfx, Vector3 sourcePosition, float volume = 1)
    {
        GameObject synthesizeSFX = GameObject.Instantiate(sfx.gameObject);
        synthesizeSFX.transform.position = sourcePosition;
        // The volume is set before the clone's Start runs, so playback begins at the requested
        // level.
        synthesizeSFX.GetComponent<Sfx>().GetComponent<AudioSource>().volume = volume;
    }
}
