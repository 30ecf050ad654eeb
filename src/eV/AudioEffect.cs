/*
 * An asset holding clips and volume and pitch ranges that it applies to whatever AudioSource the
 * caller passes to Play.
 */
using UnityEngine;

namespace eV
{
    [CreateAssetMenu()]
    public class AudioEffect : ScriptableObject
    {
        public AudioClip[] mClips;
        [MinMaxRange(0.1f, 2f)]
        public FloatRange mVolume = new FloatRange(0.75f, 1.0f);
        [MinMaxRange(0.1f, 5f)]
        public FloatRange mPitch = new FloatRange(0.75f, 1.25f);

        AudioSource mAudioSource;

        public void Play(AudioSource a)
        {
            if(mClips.Length == 0)
            {
                return;
            }

            // Integer Random.Range excludes the upper bound, so with three clips the index is 0, 1
            // or 2.
            a.clip = mClips[Random.Range(0, mClips.Length)];
            a.pitch = mPitch.random;
            a.volume = mVolume.random;
            a.Play();
        }
    }
}
