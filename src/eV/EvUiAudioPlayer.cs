using UnityEngine;
using UnityEngine.UI;

namespace eV.Audio
{
    /// <summary>
    /// Plays mClip at mVolume when the Button on this object is clicked or its Toggle is turned
    /// on. A volume of 0 plays nothing, which silences selections made from code.
    /// </summary>
    public class EvUiAudioPlayer : MonoBehaviour
    {
        public AudioClip mClip;
        public float mVolume = 1f;

        void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(Play);
            }
            Toggle toggle = GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(OnToggle);
            }
        }

        void OnToggle(bool isOn)
        {
            if (isOn)
            {
                Play();
            }
        }

        void Play()
        {
            if (mVolume > 0f)
            {
                EvUiAudioManager.Instance.PlayClip(mClip, mVolume);
            }
        }
    }
}
