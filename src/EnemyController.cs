/*
 * Moves an enemy along its local x axis at the game speed while the game is not paused, and
 * deactivates it once the speed equals GameSpeed0. When a player-tagged collider touches it, game
 * over starts, two effects are loaded from Resources and played, and Restart runs two seconds
 * later. Restart returns home and then shows either the leaderboard (premium) or the continue
 * popup. All shared state lives on the GameManager and PopupManager singletons fetched in
 * OnEnable.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyController : MonoBehaviour
{
    private GetEnemyStats GetEnemyStats;
    [SerializeField] private GameManager gameManager;
    [SerializeField] private PopupManager popupManager;
    private GameObject deathFX;
    private GameObject boomFX;

    [SerializeField] private int EnemyLevel;

    void OnEnable()
    {
        gameManager = GameManager.Instance;
        popupManager = PopupManager.Instance;

        // Forcing the collider to be a trigger makes contact arrive through OnTriggerEnter2D
        // rather than as a physical collision.
        gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
    }
    void Start()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Khởi tạo Sequence
        Sequence sequence = DOTween.Sequence();

        // Thêm tween để điều chỉnh độ mờ (fade) của Sprite
        sequence.Append(spriteRenderer.DOFade(0.5f, 1f)); // Thay đổi độ mờ từ 1 xuống 0.5 trong 1 giây
        sequence.Append(spriteRenderer.DOFade(1f, 1f)); // Thay đổi độ mờ từ 0.5 lên 1 trong 1 giây

        
        // Lặp lại Sequence mà không giới hạn số lần lặp
        sequence.SetLoops(-1);

        // Bắt đầu thực hiện Sequence ngay lập tức
        sequence.Play();
        
    }

    void Update()
    {
        if (gameManager.isPause)
        {
            return;
        }
        // Translate works in local space by default, so at speed 2 and 60 fps the enemy moves
        // about 0.033 units per frame along its own right.
        transform.Translate(Vector3.right * gameManager.gameSpeed * Time.deltaTime);
        if (gameManager.gameSpeed == GameConstants.GameSpeed0)
        {
            gameObject.SetActive(false);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag.Equals(GameConstants.TAG_PLAYER))
        {
            gameManager.StartGameOver2D();
            // CreateFX must run before BombFxPlay, which reads the deathFX it assigns.
            CreateFX();
            BombFxPlay();
        }
    }
    private void CreateFX()
    {
        deathFX = Instantiate(Resources.Load<GameObject>(ResourcesConstants.TEAR_ANIMATION));

    }

    private void BombFxPlay()
    {
        boomFX = Instantiate(Resources.Load<GameObject>(ResourcesConstants.BOOMEFFECT));

        boomFX.GetComponent<BombFx>().PlayAnim();
        deathFX.GetComponent<DeathFX>().PlayAnim();
        // Invoke counts scaled time, so the gameManager.isPause flag does not delay this call.
        Invoke(nameof(Restart), 2f);
    }
    private void Restart()
    {
        if(gameManager.optionPremium == true)
        {
            BackToHome();
            LeaderboardShow();
        }
        else
        {
            if(gameManager.playerLevel == Constants.PlayerLevel4
                || gameManager.playerLevel == Constants.PlayerLevel5
                || gameManager.playerLevel == Constants.PlayerLevel6
                || gameManager.playerLevel == Constants.PlayerLevel7)
            {
                // Range(0, 100) gives 0 to 99, so the 20 values from 80 up give a 20% chance of
                // switching premium on for the next death.
                int random = Random.Range(0, 100);
                if(random >= 80)
                {
                    gameManager.optionPremium = true;
                }
            }
            BackToHome();
            popupManager.ActivePopupContinue();
        }
        
    }
    private void BackToHome()
    {
        gameManager.DisableGame();
        gameManager.ShowGameOverVideoAD();

        // Rơi tiền khi bị chết
        gameManager.Life -= 1;
        gameManager.UpdateMoney();
        gameManager.DropMoneyWhenDie();
    }
    private void LeaderboardShow()
    {
        popupManager.LeaderboardShow();
        
    }
}
