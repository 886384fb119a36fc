/*
 * Sets a health-bar fill's width from a value, then punches and shakes the bar's own transform;
 * Restart shrinks the fill to zero width. Instance is set in Awake, so callers need that to have
 * run first.
 */
using DG.Tweening;
using UnityEngine;

public class HealthBarShake : MonoBehaviour
{
    [SerializeField] private PlayerManager playerManager;
    [SerializeField] private SpriteRenderer spriteRenderer;
    public static HealthBarShake Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// Shows the bar value as the fill's x scale, then shakes the bar.
    /// </summary>
    public void Shake(float value)
    {
        // The value becomes the scale unclamped: 1 gives the sprite's full authored width and 0.5
        // gives half.
        spriteRenderer.transform.localScale = new Vector3(value, 1f, 1f);
        ShakeHealthBarRot();
        ShakeHealthBarPos();
    }

    public void Restart()
    {
        spriteRenderer.transform.localScale = new Vector3(0f, 1f, 1f);
    }

    public void ShakeHealthBarRot()
    {
        transform.DOPunchRotation(new Vector3(0, 0, 25), .6f);
    }

    public void ShakeHealthBarPos()
    {
        transform.DOShakePosition(.3f, new Vector3(.2f, 0, 0));
    }

    public void Flicker(int count)
    {

        DOTween.Sequence()
            .Append(transform.DOMove(transform.position + (Vector3.down / 3f), .1f).SetEase(Ease.Linear))
            .AppendInterval(.1f)
            .Append(transform.DOMove(transform.position, .1f).SetEase(Ease.Linear))
            .AppendInterval(.1f).OnComplete(() =>
            {
                // Stops at count 3, so Flicker(0) gives four bobs.
                if (count < 3)
                    Flicker(++count);
            });
    }
}
