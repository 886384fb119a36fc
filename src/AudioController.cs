using UnityEngine;

/// <summary>
/// Plays the sound effects. The clips are loaded from Resources under Sounds/ by their names.
/// </summary>
public class AudioController : MonoBehaviour
{
    public enum Sound
    {
        sound_sfx_selection
    }

    public static AudioController Instance;

    public AudioClip foodConsumed;

    private AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
        audioSource = gameObject.AddComponent<AudioSource>();
        foodConsumed = Resources.Load<AudioClip>("Sounds/food_consumed");
    }

    public static void PlayOneShot(Sound sound)
    {
        Instance.PlaySFX(Resources.Load<AudioClip>("Sounds/" + sound));
    }

    public void PlaySFX(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}
