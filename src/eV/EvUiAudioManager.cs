using System.Collections.Generic;
using UnityEngine;

namespace eV.Audio
{
    /// <summary>
    /// Plays the UI and HUD sounds, unpositioned, on a pool of mNumSources AudioSources on its
    /// object. A free source is taken first; when all are busy the one used longest ago is cut off
    /// and reused. With none in the scene, Instance builds one on a new GameObject.
    /// </summary>
    public class EvUiAudioManager : MonoBehaviour
    {
        public int mNumSources = 8;

        private static EvUiAudioManager gInstance;
        private List<AudioSource> mSources = new List<AudioSource>();
        private int mNextSource = 0;

        public static EvUiAudioManager Instance
        {
            get
            {
                if (gInstance == null)
                {
                    gInstance = FindObjectOfType<EvUiAudioManager>();
                }
                if (gInstance == null)
                {
                    GameObject go = new GameObject("EvUiAudioManager");
                    gInstance = go.AddComponent<EvUiAudioManager>();
                }
                return gInstance;
            }
        }

        public void PlayClip(AudioClip clip)
        {
            _PlayClip(clip, 1f);
        }

        public void PlayClip(AudioClip clip, float volume)
        {
            _PlayClip(clip, volume);
        }

        /// <summary>
        /// Returns the source playing the clip, so the caller can change its volume while it
        /// plays. The source goes back to the pool when the clip ends.
        /// </summary>
        public AudioSource _PlayClip(AudioClip clip, float volume)
        {
            AudioSource source = null;
            foreach (AudioSource s in mSources)
            {
                if (!s.isPlaying)
                {
                    source = s;
                    break;
                }
            }
            if (source == null)
            {
                if (mSources.Count < mNumSources)
                {
                    source = gameObject.AddComponent<AudioSource>();
                    source.playOnAwake = false;
                    mSources.Add(source);
                }
                else
                {
                    source = mSources[mNextSource];
                    mNextSource = (mNextSource + 1) % mSources.Count;
                }
            }

            source.clip = clip;
            source.volume = volume;
            source.loop = false;
            source.Play();
            return source;
        }
    }
}
