using UnityEngine;

/// <summary>
/// An effect that plays its animation once and then removes itself.
/// </summary>
public class DeathFX : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private float lifeTime = 1f;

    public void PlayAnim()
    {
        animator.SetTrigger("Play");
        Destroy(gameObject, lifeTime);
    }
}
