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
        defaultValue = 3f;
        doubleTime = defaultValue;
    }

    void OnDisable()
    {
        image.fillAmount = 0f;
    }

    /// <summary>
    /// Drains the ring like StackExpTime; when the time is up double mode ends.
    /// </summary>
    void Update()
    {
        if (gameManager.isPause || gameManager.isPlayAnimation)
        {
            return;
        }
        doubleTime -= Time.deltaTime;
        image.fillAmount = doubleTime / defaultValue;
        if (doubleTime < 0f)
        {
            gameManager.DisableDouble();
        }
    }
}
