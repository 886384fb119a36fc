/*
 * Picks one of the first nine sprites (indices 0 to 8) at random on Start and shows it on the
 * Image on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BGChange : MonoBehaviour
{
    [SerializeField] private List<Sprite> sprites;
    private Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Start()
    {
        int randomBGIndex = Random.Range(0, 9);
        image.sprite = sprites[randomBGIndex];
    }

}
