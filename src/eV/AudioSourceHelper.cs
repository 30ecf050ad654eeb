/*
 * Plays through the AudioSource on its GameObject, optionally on every enable, using either a
 * shared AudioEffect asset or its own clip list with volume and pitch ranges. When mAudioEffect is
 * assigned it takes over entirely, and the local clips and ranges are ignored.
 */
using UnityEngine;

namespace eV
{
    [RequireComponent(typeof(AudioSource))]
    public class AudioSourceHelper : MonoBehaviour 
    {
        public bool mStartDisabled = false;
        public bool mPlayOnEnable = true;

        [Header("Audio Clip(s)")]
        public AudioEffect mAudioEffect;
        public AudioClip[] mClips;
        [MinMaxRange(0.1f, 2f)]
        public FloatRange mVolume = new FloatRange(0.75f, 1.0f);
        [MinMaxRange(0.1f, 5f)]
        public FloatRange mPitch = new FloatRange(0.75f, 1.25f);

        AudioSource mAudioSource;

        void Awake () 
        {
            // RequireComponent makes Unity add an AudioSource when this component is added, so
            // this lookup finds one.
            mAudioSource = GetComponent<AudioSource>();

            if(mStartDisabled)
            {
                gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            if(mPlayOnEnable)
            {
                Play();
            }
        }

        public void Play()
        {
            if(mAudioEffect != null)
            {
                mAudioEffect.Play(mAudioSource);
                return;
            }

            if(mClips.Length == 0)
            {
                return;
            }

            mAudioSource.clip = mClips[Random.Range(0, mClips.Length)];
            mAudioSource.pitch = mPitch.random;
            mAudioSource.volume = mVolume.random;
            mAudioSource.Play();
        }
    }
}
