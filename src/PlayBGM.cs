/*
 * Plays background music by choosing a random clip whenever the audio source has stopped. A
 * history array the size of the clip list records picks, and a pick already in it is drawn again.
 * Update clears that history before every pick.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayBGM : MonoBehaviour
{
    #region Variables
    public AudioClip[] audioClipArray;

    [SerializeField]
    private AudioSource audioSource;
    private int audioClipIndex;
    private int[] previousArray;
    private int previousArrayIndex = 0;
    #endregion

    #region Audio Method
    public AudioClip GetRandomAudioClip()
    {
        while (true)
        {
            // Random.Range with int bounds excludes the upper bound, so indices run from 1 to
            // Length - 1 and element 0 is never chosen.
            audioClipIndex = UnityEngine.Random.Range(1,audioClipArray.Length);

            // Cleared history entries are 0, which no pick can equal, so a pick is accepted unless
            // it was recorded since the last clear.
            if (PreviousArrayContainsAudioClipIndex() == false || audioClipArray.Length <= previousArrayIndex)
            {
                previousArray[previousArrayIndex++] = audioClipIndex;
                break;
            }
        }

        return audioClipArray[audioClipIndex];
    }

    private bool PreviousArrayContainsAudioClipIndex()
    {
        for (int i = 0; i < previousArray.Length; i++)
        {
            if (previousArray[i] == audioClipIndex)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region Unity Method
    private void Awake()
    {
        // Sized here from the inspector clip list, so the history exists before the first Update.
        previousArray = new int[audioClipArray.Length];
    }

    private void Update()
    {
        if (!audioSource.isPlaying)
        {
            for (int i = 0; i < previousArray.Length; i++)
            {
                previousArray[i] = 0;
            }
            previousArrayIndex = 0;
            audioSource.clip = GetRandomAudioClip();
            audioSource.Play();
        }
    }
    #endregion
}
