/*
 * Plays a list of Timeline PlayableDirectors one after another. Start deactivates every director's
 * GameObject and plays the first; each frame, once the active one is no longer playing, pressing
 * Space deactivates them all, then activates and plays the next in list order. After the last
 * entry, further presses do nothing.
 */
namespace TelviRio
{
    using System.Collections.Generic;

    using UnityEngine;
    using UnityEngine.Playables;

    using Sirenix.OdinInspector;

    public class CutsceneManager : MonoBehaviour
    {
        private int timelineIndex;
        private PlayableDirector activeTimeline;

        [BoxGroup("Setup")]
        public List<PlayableDirector> timelines;

        private void Start()
        {
            StopAllTimelines();
            // Needs at least one entry in timelines, since index 0 is read directly.
            PlayTimeline(0);
        }

        private void Update()
        {
            UpdateTimeline();
        }

        public virtual void UpdateTimeline()
        {
            if(activeTimeline.state != PlayState.Playing)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    PlayNextTimeline();
                }
            }
        }

        private void StopAllTimelines()
        {
            foreach (PlayableDirector timeline in timelines)
            {
                timeline.gameObject.SetActive(false);
            }
        }

        private void PlayTimeline(int index)
        {
            timelineIndex = index;
            activeTimeline = timelines[index];
            activeTimeline.gameObject.SetActive(true);
            activeTimeline.Play();
        }

        private void PlayNextTimeline()
        {
            if (timelineIndex < timelines.Count - 1)
            {
                StopAllTimelines();

                timelineIndex++;

                PlayTimeline(timelineIndex);
            }
        }
    }
}
