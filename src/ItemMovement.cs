/*
 * Drifts an item toward a target point with a smoothed lerp in FixedUpdate. Update advances a
 * timer. Once the timer reaches 2, the scale pulses between about 0.2 and 0.4. At 11 a new random
 * target is picked and the timer returns to 0. Start sets the timer's starting value from the
 * level and hides the item at level 0. It also sizes checkpoint items by name, using the matching
 * GameManager counter minus one. While GameManager.isPlayAnimation is set, the item is held at
 * zero scale with the timer cleared. The drift rate comes from the level in PlayerStatsSO.
 */
using UnityEngine;
using DG.Tweening;

public class ItemMovement : MonoBehaviour
{
    private GameManager gameManager;

    private PopupManager popupManager;
    [SerializeField] private PlayerStatsSO playerStatsSO;

    /// <summary>
    /// Reset to (11, 11) on every enable, so the item heads there until the first random target is
    /// picked.
    /// </summary>
    private Vector2 movePos;    
    private float moveSpeed = 1.5f;
    private float time = 1f;
    /// <summary>
    /// Used both as the starting target coordinate and as the timer value, in seconds, that
    /// triggers a new target.
    /// </summary>
    private readonly float defaultPos = 11f;


    bool rightSide = false;
    private Vector3 scale1 = new Vector3(0.3f, 0.3f, 1f);
    private Vector3 scale2 = new Vector3(2.15f, 2.65f, 1f);

    void OnEnable()
    {
        movePos = new Vector2(defaultPos, defaultPos);
    }

    void Start()
    {
        gameManager = GameManager.Instance;
        popupManager = PopupManager.Instance;
        // Levels 6 to 8 take this first branch; level 9 and above take the 0.95 branch below.
        if (gameManager.playerLevel >= Constants.PlayerLevel6 && gameManager.playerLevel < Constants.PlayerLevel9)
        {
            // This is the timer's starting value; 0.95 starts the pulse and the first retarget
            // 0.05 seconds later than 1 does.
            time = 1f;
        }
        else if (gameManager.playerLevel >= Constants.PlayerLevel9)
        {
            time = 0.95f;
        }
        if (gameManager.playerLevel == Constants.PlayerLevel0)
        {
            // Deactivating here does not end this call, so the checkpoint sizing below still runs.
            gameObject.SetActive(false);
        }
        if (gameObject.name.StartsWith("CheckpointExpTree"))
        {
            // ScaleBuff only acts on indices 1 to 4, so counters of 2 to 5 resize the item and any
            // other value keeps its scale.
            int checkpointIndex = gameManager.CheckpointExpTreeCount - 1;
            ScaleBuff(checkpointIndex);
        }
        else if (gameObject.name.StartsWith("CheckpointExpWater"))
        {
            int checkpointIndex = gameManager.CheckpointExpWaterCount - 1;
            ScaleBuff(checkpointIndex);
        }
        else if (gameObject.name.StartsWith("CheckpointEarningTree"))
        {
            int checkpointIndex = gameManager.CheckpointEarningTreeCount - 1;
            ScaleBuff(checkpointIndex);
        }
        else if (gameObject.name.StartsWith("CheckpointEarningWater"))
        {
            int checkpointIndex = gameManager.CheckpointEarningWaterCount - 1;
            ScaleBuff(checkpointIndex);
        }
        
    }

    void Update()
    {
        if (gameManager.isPause)
        {
            return;
        }
        if (gameManager.isPlayAnimation)
        {
            // The timer restarts from zero, so after the animation the item stays invisible for 2
            // seconds and then grows from zero.
            time = 0;
            transform.localScale = Vector3.zero;
            return;
        }
        time += Time.deltaTime;
        if(time >= 2f)
        {
            if (rightSide)
            {
                // Shrinking at 0.9 per second continues until x drops below 0.2, then growing runs
                // until 0.4. A ScaleBuff size such as 1.5 is therefore shrunk away once the pulse
                // starts.
                if (transform.localScale.x >= 0.2f)
                {
                    
                    transform.localScale -= scale1 * Time.deltaTime * 3f;
                }
                else
                {
                    
                        rightSide = false;
                }
               
               
            }
            else
            {
                if (transform.localScale.x < 0.4f)
                {
                   
                    transform.localScale += scale1 * Time.deltaTime * 3f;
                }
                else
                {
                   
                        rightSide = true;
                }
             
            }
        }
        // Setting time back to 0 here also pauses the pulse for the next 2 seconds.
        if (time >= defaultPos)
        {
            movePos.x = UnityEngine.Random.Range(Constants.RandomPointX1, Constants.RandomPointX2);

            movePos.y = UnityEngine.Random.Range(Constants.RandomPointY1, Constants.RandomPointY2);
            time = 0;
        }
        
        
    }

    private void BackToMenu()
    {
        this.gameObject.SetActive(false);
        // Unlike DespawnObject, this also clears the timer.
        time = 0;
    }

    void DespawnObject()
    {
        this.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        // Only the listed levels change moveSpeed; any other level keeps the last value set,
        // starting at 1.5.
        switch (playerStatsSO.playerLevel)
        {
            case Constants.PlayerLevel0:
                moveSpeed = 1.5f;
                break;
                case Constants.PlayerLevel2:
                moveSpeed = 1.4f;
                break;   
                case Constants.PlayerLevel3:
                moveSpeed = 1.3f;
                break;
                case Constants.PlayerLevel4:
                moveSpeed = 1.2f;
                break;   
                case Constants.PlayerLevel6:
                moveSpeed = 0.8f;
                break;
                case Constants.PlayerLevel7:
                moveSpeed = 0.6f;
                break;    
                case Constants.PlayerLevel9:
                moveSpeed = 0.45f;
                break;
        }
        // The lerp factor is fixedDeltaTime / moveSpeed. With a 0.02 step and speed 1.5, it closes
        // about 1.3% of the gap each step; at 0.45 it closes about 4.4%. A smaller moveSpeed
        // therefore drifts faster.
        transform.position = Vector2.Lerp(transform.position, movePos, Time.fixedDeltaTime/ moveSpeed);
    }


    private void ScaleBuff(int checkpointIndex)
    {
        // Indices 1 to 4 set a uniform scale of 0.5 to 2 in steps of 0.5; any other index leaves
        // the scale unchanged.
        switch (checkpointIndex)
        {
            case 1:
                transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                break;
            case 2:
                transform.localScale = new Vector3(1f, 1f, 1f);
                break;
            case 3:
                transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                break;
            case 4:
                transform.localScale = new Vector3(2f, 2f, 2f);
                break;
        }
        
    }

}
