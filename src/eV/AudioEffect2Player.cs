/*
 * Plays an AudioEffect2 asset through an AudioSource it adds to its own GameObject. Playback can
 * be triggered on enable, by an inspector button, or by pointer events from the EventSystem. On
 * enable it can play at once, on the next Update, or after a countdown. Update drives those
 * pending plays and, when mLimitDuration is set, a countdown that stops the sound. Play clears the
 * pending flags and restarts the duration timer, so any trigger cancels a pending delayed play and
 * restarts the duration limit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;
using UnityEngine.UI;

namespace eV
{
    public class AudioEffect2Player : MonoBehaviour, 
         IPointerClickHandler, IPointerEnterHandler, IPointerDownHandler,
         IPointerUpHandler
    {
        public AudioEffect2 mAudioEffect;
        public bool mPlayOnEnable = true;
        public bool mStartDisabled = false;
        public float mDelay = 0;
        public bool mFrameDelay = false;
        public bool mLimitDuration = false;
        public float mDuration = 1;
        public bool mUsePlayOneShot = false;
        
        [Header("Unity UI Features")]
        public bool mPlayOnUIClick = false;
        public bool mPlayOnPointerDown = false;
        public bool mStopOnPointerUp = false;
        public bool mPlayOnPointerEnter = false;
        public bool mPlayOnDrag = false;

        AudioSource mAudioSource;
        /// <summary>
        /// Pending-play flags are set by OnEnable and cleared by Play, so Update stops retrying
        /// once the effect has started.
        /// </summary>
        bool mCheckForDelay = false;
        bool mCheckForFrameDelay = false;
        float mDelayTimer = 0;
        float mDurationTimer = 0;
        bool mCheckForDuration = false;
        Button mClickableElement = null;

        [Button("Play", ButtonSizes.Medium)]
        public void _Play()
        {
            Play();
        }
        
        void Awake()
        {
            // Each instance adds its own AudioSource here, and the asset's source settings are
            // copied onto it once up front; Play copies them again on every call.
            mAudioSource = gameObject.AddComponent<AudioSource>();

            if(mAudioEffect != null)
            {
                mAudioEffect.SetupAudioSource(mAudioSource);
            }

            if(mStartDisabled)
            {
                gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            mCheckForDuration = false;
            mCheckForDelay = false;

            if(mAudioEffect == null)
            {
                return;
            }

            if(mPlayOnEnable)
            {
                // A frame delay takes precedence over mDelay; with it off, a delay of zero or less
                // plays immediately.
                if(mFrameDelay)
                {
                    mCheckForFrameDelay = true;
                }
                else if(mDelay <= 0)
                {
                    Play();
                }
                else
                {
                    mCheckForDelay = true;
                    mDelayTimer = mDelay;
                }
            }
        }

        public void OnPointerClick(PointerEventData p)
        {
            if(mPlayOnUIClick)
            {
                Play();
            }
        }

        public void OnPointerDown(PointerEventData p)
        {
            if(mPlayOnPointerDown)
            {
                Play();
            }
        }

        public void OnPointerEnter(PointerEventData p)
        {
            if(mPlayOnPointerEnter)
            {
                Play();
            }
        }

        public void OnPointerUp(PointerEventData p)
        {
            if(mStopOnPointerUp)
            {
                Stop();
            }
        }

        void Update()
        {
            if(mCheckForFrameDelay)
            {
                Play();
            }

            if(mCheckForDelay)
            {
                // This uses scaled frame time, so with mDelay 0.5 at 60 frames per second the play
                // starts after about 30 frames, and a timeScale of 0 holds the countdown.
                mDelayTimer -= Time.deltaTime;

                if(mDelayTimer <= 0)
                {
                    Play();
                }
            }

            if(mCheckForDuration)
            {
                mDurationTimer -= Time.deltaTime;

                // The stop goes through the asset rather than through Stop(), and clearing the
                // flag makes it happen once per Play.
                if(mDurationTimer <= 0)
                {
                    mAudioEffect.Stop(mAudioSource);
                    mCheckForDuration = false;
                }
            }
        }

        public void Play()
        {
            if(mAudioEffect == null)
            {
                return;
            }

            if(mAudioSource == null)
            {
                return;
            }

            mCheckForDelay = false;
            mCheckForFrameDelay = false;
            // Because the duration restarts on each Play, with mDuration 1 the stop comes one
            // second after the most recent Play.
            mCheckForDuration = mLimitDuration;

            if(mLimitDuration)
            {
                mDurationTimer = mDuration;
            }

            if(mUsePlayOneShot)
            {
                mAudioEffect.PlayOneShot(mAudioSource);
            }
            else
            {
                mAudioEffect.Play(mAudioSource);
            }
        }

        public void Stop()
        {
            mAudioEffect.Stop(mAudioSource);
        }
    }
}
