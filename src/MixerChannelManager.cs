using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Sets the volume of each POOLS channel on the audio mixer. A volume of 0..1 (the options slider)
/// is written to the channel's exposed mixer parameter in decibels: 1 is 0 dB, 0.5 about -6 dB, 0
/// is silent (-80 dB).
/// </summary>
public class MixerChannelManager : MonoBehaviour
{
	private const float MIN_DB = -80f;

	public AudioMixer mMixer;

	/// <summary>
	/// Exposed mixer parameter per channel, indexed by POOLS.
	/// </summary>
	public string[] mChannelParams = { "MasterVolume", "MusicVolume", "UiVolume", "TargetVolume", "SfxVolume", "EngineVolume" };

	/// <summary>
	/// Last volume set per channel, indexed by POOLS.
	/// </summary>
	public float[] mVolumes = { 1f, 1f, 1f, 1f, 1f, 1f };

	public void SetChannelVolume(int channel, float volume)
	{
		mVolumes[channel] = volume;
		if (mMixer != null)
		{
			mMixer.SetFloat(mChannelParams[channel], ToDecibels(volume));
		}
	}

	private static float ToDecibels(float volume)
	{
		if (volume <= 0.0001f)
		{
			return MIN_DB;
		}
		return Mathf.Max(MIN_DB, 20f * Mathf.Log10(volume));
	}
}
