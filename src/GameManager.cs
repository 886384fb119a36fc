/*
 * Holds a run's shared flags and counters behind the static Instance set in Awake. It hands
 * game-over, buff endings and ads on to the PopupManager, PlayerManager and AdsManager singletons.
 * FinishGame stops play, then shows the game-over popup. Restart resets pause, speed, shooting and
 * buff state, but leaves Life, money and the checkpoint counts as they are.
 */
using UnityEngine;

/// <summary>
/// The state of a run in the game scene: pause, speed, buffs, lives and money.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    [SerializeField] private PlayerStatsSO playerStats;
    [SerializeField] private GameObject menu;
    [SerializeField] private GameObject hud;

    public bool isPause;
    public bool isPlayAnimation;
    public bool isDouble;
    public bool shootingAble = true;
    public bool optionPremium;
    public float gameSpeed = 1f;
    public int stackExpBuffCount;
    public int bomBoostText;
    public int Life = 3;
    public int money;
    public int CheckpointExpTreeCount;
    public int CheckpointExpWaterCount;
    public int CheckpointEarningTreeCount;
    public int CheckpointEarningWaterCount;

    /// <summary>
    /// Read straight from the stats asset, so it throws if playerStats was never assigned.
    /// </summary>
    public int playerLevel => playerStats.playerLevel;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The run stops at once: the hazards stop and hide themselves.
    /// </summary>
    public void StartGameOver2D()
    {
        gameSpeed = GameConstants.GameSpeed0;
    }

    public void DisableGame()
    {
        shootingAble = false;
        PlayerManager.Instance.isPlaying = false;
    }

    public void ShowGameOverVideoAD()
    {
        AdsManager.Instance.ShowInterstitial(null, "game_over");
    }

    /// <summary>
    /// Adds the money of this run to the saved total.
    /// </summary>
    public void UpdateMoney()
    {
        // Adds this run's money to the saved total without calling PlayerPrefs.Save. Calling it
        // twice counts the money twice: 40 saved plus 15 gives 55, then 70.
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money", 0) + money);
    }

    public void DropMoneyWhenDie()
    {
        // After this, UpdateMoney adds nothing.
        money = 0;
    }

    public void DisableStackExp()
    {
        PopupManager.Instance.ActiveStackExpOut();
    }

    public void DisableDouble()
    {
        isDouble = false;
        PopupManager.Instance.ActiveDoubleBuffOut();
    }

    public void FinishGame()
    {
        DisableGame();
        GameOverMenu();
    }

    public void Hide()
    {
        hud.SetActive(false);
    }

    public void GameOverMenu()
    {
        PopupManager.Instance.ActivePopupGameOver();
    }

    public void ShowMenu()
    {
        menu.SetActive(true);
    }

    public void Restart()
    {
        isPause = false;
        isDouble = false;
        gameSpeed = 1f;
        shootingAble = true;
        stackExpBuffCount = 0;
        bomBoostText = 0;
    }
}
