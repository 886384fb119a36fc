using Google.Play.Review;
using UnityEngine;

/// <summary>
/// Holds the Play in-app review manager.
/// </summary>
public class ReviewManagerr : MonoBehaviour
{
    public static ReviewManagerr Instance;

    private ReviewManager _reviewManager;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        _reviewManager = new ReviewManager();
    }
}
