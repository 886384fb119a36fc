using UnityEngine;
using UnityEngine.UI;

public class DoubleBuffTime : MonoBehaviour
{
    [SerializeField] GameManager gameManager;
    [SerializeField] Image image;
    float doubleTime;
    float defaultValue;

    /// <summary>
    /// This runs on every activation rather than only once, so per-activation state belongs here
    /// rather than in Start.
    /// </summary>
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
    }
}
