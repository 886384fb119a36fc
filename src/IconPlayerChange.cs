/*
 * Shows a level icon on two sprite renderers and scales the object at breakthrough levels. Levels
 * are paired two by two onto sprite indices 0 to 4. Start reads the level from GameManager, while
 * Restart and ChangeImageBreakthrough read it from PlayerStatsSO. Restart puts the scale back to
 * one before redrawing, which undoes any breakthrough growth.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPlayerChange : MonoBehaviour
{
    private GameManager gameManager;
    /// <summary>
    /// Each Awake overwrites this static field, so it refers to the last instance that woke.
    /// </summary>
    public static IconPlayerChange Instance;
    [SerializeField] private PlayerStatsSO playerStats;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private SpriteRenderer imageLeft;
    [SerializeField] private SpriteRenderer imageRight;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        gameManager = GameManager.Instance;
        ChangeImage(gameManager.playerLevel);
    }

    void Update()
    {
        
    }

    /// <summary>
    /// A level matching no case leaves both sprites unchanged; levels 8 and 9 need at least five
    /// sprites in the array.
    /// </summary>
    public void ChangeImage(int level)
    {
        switch (level)
        {
            case Constants.PlayerLevel0:
            case Constants.PlayerLevel1:
                imageLeft.sprite = sprites[0];
                imageRight.sprite = sprites[0];
                break;
            case Constants.PlayerLevel2:
            case Constants.PlayerLevel3:
                imageLeft.sprite = sprites[1];
                imageRight.sprite = sprites[1];
                break;
            case Constants.PlayerLevel4:
            case Constants.PlayerLevel5:
                imageLeft.sprite = sprites[2];
                imageRight.sprite = sprites[2];
                break;
            case Constants.PlayerLevel6:
            case Constants.PlayerLevel7:
                imageLeft.sprite = sprites[3];
                imageRight.sprite = sprites[3];
                break;
            case Constants.PlayerLevel8:
            case Constants.PlayerLevel9:
                imageLeft.sprite = sprites[4];
                imageRight.sprite = sprites[4];
                break;
        }
    }
    /// <summary>
    /// The skin animator's bool for the icon of the current level pair.
    /// </summary>
    public string AnimNameCurrentIcon()
    {
        // Integer division pairs the levels: playerLevel 5 gives "Icon2" and 9 gives "Icon4".
        return "Icon" + (playerStats.playerLevel / 2);
    }

    public void Restart()
    {
        transform.localScale = Vector3.one;
        ChangeImage(playerStats.playerLevel);
    }

    public void ChangeImageBreakthrough()
    {
        switch (playerStats.playerLevel)
        {
            case Constants.PlayerLevel0:
            case Constants.PlayerLevel1:
                // Levels 0 and 1, and every level not listed below, leave the scale as it is.
                break;
            case Constants.PlayerLevel2:
            case Constants.PlayerLevel4:
            case Constants.PlayerLevel6:
            case Constants.PlayerLevel8:
                // The scale compounds: two breakthroughs give 1.44 times the size until Restart
                // resets it.
                gameObject.transform.localScale *= 1.2f;
                break;
        }
    }
}
