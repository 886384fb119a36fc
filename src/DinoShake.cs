/*
 * Plays DOTween effects on this object's transform: a punched z rotation, a short horizontal shake
 * and a repeating downward bob. The last object to run Awake is exposed through the static
 * Instance.
 */
using DG.Tweening;
using UnityEngine;

public class DinoShake : MonoBehaviour
{
    [SerializeField] private PlayerManager playerManager;
    private SpriteRenderer spriteRenderer;
    public static DinoShake Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    public void ShakeDinoRot()
    {
        transform.DOPunchRotation(new Vector3(0, 0, 25), .6f);
    }
   
    public void ShakeDinoPos()
    {
        transform.DOShakePosition(.3f, new Vector3(.2f, 0, 0));
    }

    public void Flicker(int count)
    {

        // Each bob dips a third of a unit and comes back to where it began; one bob lasts 0.4 s.
        DOTween.Sequence()
            .Append(transform.DOMove(transform.position + (Vector3.down / 3f), .1f).SetEase(Ease.Linear))
            .AppendInterval(.1f)
            .Append(transform.DOMove(transform.position, .1f).SetEase(Ease.Linear))
            .AppendInterval(.1f).OnComplete(() =>
            {
                // Recursion stops once count reaches 3, so Flicker(0) plays four bobs, and a start
                // of 3 or more plays one.
                if (count < 3)
                    Flicker(++count);
            });
    }
}
