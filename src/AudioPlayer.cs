using UnityEngine;

/// <summary>
/// Plays the game's sound clips by name.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    public static AudioPlayer instance;

    public AudioClip[] clips = new AudioClip[0];
    AudioSource source;

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// An empty or unknown name plays nothing.
    /// </summary>
    public void playSound(string name)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == name)
            {
                source.PlayOneShot(clips[i]);
                return;
            }
        }
    }
}
