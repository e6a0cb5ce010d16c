/*
 * Plays footstep sounds from child AudioSources with a short cooldown. Start appends each child
 * carrying an AudioSource to footstepClips, which must then hold at least one. Update counts the
 * cooldown down and sets canPlay. Each side stops its last source if it is still playing; left
 * then picks a random index, and right takes the index after the shared clipIndex, wrapping (with
 * three sources, 2 becomes 0). A play resets the cooldown to 0.25 seconds, so calls in later
 * frames while it runs are ignored.
 */
using System.Collections.Generic;

using UnityEngine;

public class FootstepManager : MonoBehaviour
{
    private float listnerDelayTimer = 0;
    private const float listnerDelay = 0.25f;
    private bool canPlay;

    public List<AudioSource> footstepClips;

    public AudioSource leftFootstep;
    public AudioSource rightFootstep;

    private int clipIndex;

    void Start()
    {
        // Automatically add any audiosource that is a child of this object
        foreach (Transform tr in transform)
        {
            if (tr.GetComponent<AudioSource>())
            {
                footstepClips.Add(tr.GetComponent<AudioSource>());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (listnerDelayTimer > 0)
        {
            listnerDelayTimer -= Time.deltaTime;
            canPlay = false;
        }
        else
        {
            canPlay = true;
        }
    }

    public void PlayLeftFootstep()
    {
        if (canPlay)
        {
            if (leftFootstep)
            {
                if (leftFootstep.isPlaying)
                {
                    leftFootstep.Stop();
                }
            }

            // Integer Random.Range excludes its max, so the index lies in 0 to Count - 1.
            clipIndex = Random.Range(0, footstepClips.Count);

            leftFootstep = footstepClips[clipIndex];

            leftFootstep.Play();

            listnerDelayTimer = listnerDelay;
        }
    }

    public void PlayRightFootstep()
    {
        if (canPlay)
        {
            if (rightFootstep)
            {
                if (rightFootstep.isPlaying)
                {
                    rightFootstep.Stop();
                }
            }

            clipIndex += 1;
            if (clipIndex > footstepClips.Count - 1)
            {
                clipIndex = 0;
            }

            rightFootstep = footstepClips[clipIndex];

            rightFootstep.Play();

            listnerDelayTimer = listnerDelay;
        }
    }

}
