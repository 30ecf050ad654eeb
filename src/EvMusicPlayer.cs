using UnityEngine;

/// <summary>
/// Plays mMusic in a loop on its own AudioSource while enabled. It is left disabled in the scene
/// and enabled when the music should start.
/// </summary>
public class EvMusicPlayer : MonoBehaviour
{
    public AudioClip mMusic;
    public float mVolume = 1f;

    private AudioSource mSource;

    void Awake()
    {
        mSource = gameObject.AddComponent<AudioSource>();
        mSource.playOnAwake = false;
        mSource.loop = true;
    }

    void OnEnable()
    {
        mSource.clip = mMusic;
        mSource.volume = mVolume;
        mSource.Play();
    }

    void OnDisable()
    {
        mSource.Stop();
    }
}
