/*
 * Fits a box collider to the top edge of the camera view each frame, using the world position of
 * the screen's top centre and half the sprite's size.
 */
using UnityEngine;

public class ScreenBorder : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private BoxCollider2D boxCollider;
    [SerializeField]
    private PlayerStatsSO playerStatsSO;
    private Vector3 screenBounds;
    private float _objectHeight;
    private float _objectWidth;
    private int _divideNumber = 2;
    private float offSet = 0.8f;
    #endregion
    #region Unity Methods
    void Start()
    {
        // Also recomputed in LateUpdate, so the collider follows camera moves and resolution
        // changes.
        UpdateCameraBorder();
    }
    void LateUpdate()
    {
        UpdateCameraBorder();
    }
    #endregion
    #region Screen Methodds
    void UpdateCameraBorder()
    {
        // Screen.width / 2 is integer division, giving the top-centre pixel of the screen.
        screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / _divideNumber, Screen.height));
        _objectWidth = spriteRenderer.bounds.size.x / _divideNumber;
        _objectHeight = spriteRenderer.bounds.size.y / _divideNumber;

        // Example: a top edge at y 5 and half-height 0.5 place the collider's centre at 5.5 / 0.8
        // = 6.875.
        boxCollider.offset = new Vector2(0, (screenBounds.y + _objectHeight) / offSet);
        // The width adds half the sprite width to the bounds x and scales by 0.8.
        boxCollider.size = new Vector2(((screenBounds.x + _objectWidth) * offSet), screenBounds.y - _objectHeight);
    }
    #endregion
}
