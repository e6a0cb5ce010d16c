/*
 * Single persistent music player: Start claims the instance and plays track 0, GameManager calls
 * PlayRandom when a game starts, and each frame the volume follows the music setting.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class MusicManager : MonoBehaviour
    {
        public static MusicManager instance;

        public AudioSource currentTrack;
        public List<AudioClip> trackList;

        // Start is called before the first frame update
        public void Start()
        {
            // Kept across scene loads; a second instance destroys itself, so one track plays.
            if(!instance) { instance = this; }
            else { Destroy(gameObject); return; }
            DontDestroyOnLoad(this);

            currentTrack = GetComponent<AudioSource>();
            PlayTrack(0);
        }

        private void Update()
        {
            currentTrack.volume = TelviRio.Settings.Audio.musicVolume;
        }

        public void PlayRandom()
        {
            // Integer Random.Range excludes the upper bound, so index stays within 0 to Count - 1;
            // the list must not be empty.
            int index = Random.Range(0, trackList.Count);

            currentTrack.clip = trackList[index];
            currentTrack.Play();
        }

        public void PlayTrack(int trackIndex)
        {
            // Only the upper end is clamped: with three tracks, 7 becomes 2, while a negative
            // index is used unchanged.
            if(trackIndex > trackList.Count - 1) { trackIndex = trackList.Count - 1; }

            currentTrack.clip = trackList[trackIndex];
            currentTrack.Play();
        }
    }
}
