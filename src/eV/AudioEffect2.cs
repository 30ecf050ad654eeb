/*
 * An asset that picks a clip and draws pitch and volume from its ranges, and also copies its own
 * source settings onto the AudioSource a caller passes in. Play and PlayOneShot both run
 * SetupAudioSource first, so each call reapplies mixer output, loop, priority, spatial and
 * distance settings over whatever the source held before.
 */
using UnityEngine;
using UnityEngine.Audio;
using Sirenix.OdinInspector;

namespace eV
{
    [CreateAssetMenu()]
    public class AudioEffect2 : ScriptableObject
    {
        public AudioClip[] mClips;
        [MinMaxRange(0.1f, 2f)]
        public FloatRange mVolume = new FloatRange(0.75f, 1.0f);
        [MinMaxRange(0.1f, 5f)]
        public FloatRange mPitch = new FloatRange(0.75f, 1.25f);
        [Header("Audio Source Setup")]
        public AudioMixerGroup mOutput = null;
        public bool mLoop = false;
        public int mPriority = 128;
        public bool m3D = true;
        public float mDopplerLevel = 1f;
        public AudioRolloffMode mVolumeRolloff= AudioRolloffMode.Linear;
        public float mMinDistance = 1.0f;
        public float mMaxDistance = 500.0f;

        AudioSource mAudioSource;

        /// <summary>
        /// Collapses both ranges to exactly 1, so later plays use unaltered pitch and volume.
        /// </summary>
        [Button("Reset", ButtonSizes.Medium)]
        public void BtnReset()
        {
            mPitch.min = 1;
            mPitch.max = 1;

            mVolume.min = 1;
            mVolume.max = 1;
        }

        public void Play(AudioSource a)
        {
            if(mClips.Length == 0)
            {
                return;
            }

            SetupAudioSource(a);

            a.clip = mClips[Random.Range(0, mClips.Length)];
            a.pitch = mPitch.random;
            a.volume = mVolume.random;
            a.Play();
        }

        /// <summary>
        /// Unlike Play, this leaves a.clip unchanged and passes the drawn volume to PlayOneShot,
        /// which scales it by the source's own volume.
        /// </summary>
        public void PlayOneShot(AudioSource a)
        {
            if(mClips.Length == 0)
            {
                return;
            }

            SetupAudioSource(a);

            a.pitch = mPitch.random;
            a.PlayOneShot(mClips[Random.Range(0, mClips.Length)],
                mVolume.random);
        }

        public void Stop(AudioSource a)
        {
            a.Stop();
        }

        public void SetupAudioSource(AudioSource a)
        {
            a.outputAudioMixerGroup = mOutput;
            a.loop = mLoop;
            a.priority = mPriority;
            // A spatialBlend of 1 makes the source fully 3D and 0 makes it fully 2D.
            a.spatialBlend = (m3D)?1:0;
            a.dopplerLevel = mDopplerLevel;
            a.rolloffMode = mVolumeRolloff;
            a.minDistance = mMinDistance;
            a.maxDistance = mMaxDistance;
            a.playOnAwake = false;
        }
    }
}
