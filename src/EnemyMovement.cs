/*
 * Each physics step, deactivates this enemy's GameObject whenever the shared GameManager reports
 * that shooting is not allowed.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public static EnemyMovement Instance;
    [SerializeField] private float moveSpeed;

    private GameManager gameManager;
    private PopupManager popupManager;

    SpriteRenderer spriteRenderer;

    Vector2 movePos;
    Vector2 flipScale;

    float time;

    public bool isMoving;
    public bool rightSide;

    readonly float defaultPos;

    private void Start()
    {
        time = 7;
    }

    private void FixedUpdate()
    {
        if(!GameManager.Instance.shootingAble)
        {
            // An inactive object receives no FixedUpdate calls, so this script cannot reactivate
            // itself.
            gameObject.SetActive(false);
        }
    }
}
