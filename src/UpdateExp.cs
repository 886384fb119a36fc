/*
 * Drives the experience bar and level-ups. Each frame it writes the current exp into the stats
 * asset and slider, and moves a trail effect to the bar's fill point. UpdateState and
 * CalculateLevel take exp and the required amount from the stage controller and raise OnLevelUp
 * when it is reached. LevelUp advances the level and reloads the required exp. GetIframe waits and
 * then raises OnIframe.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.ParticleSystem;

public class UpdateExp : MonoBehaviour
{
    #region Variables
    public static UpdateExp Instance { get; private set; }
    public static event Action OnLevelUp;
    public static event Action OnIframe;
    #region Components
    #region StageController
    [SerializeField]
    private StageController stageController;
    #endregion
    #region PlayerStats
    [SerializeField]
    private PlayerStatsSO playerStats;
    #endregion
    #region PlayerManager
    private PlayerManager playerManager;
    #endregion
    #region ExpFX
    private GameObject expFX;
    private GameObject expTrailFX;
    [SerializeField]
    private GameObject ExpPoint;
    #endregion
    #region Vector3
    public Vector3 pos;
    #endregion
    #endregion
    #region Slider
    [SerializeField]
    private Slider expSlider;
    #endregion
    public float currentExp;
    public float requiredExp;
    private float defaultValue = 0.0f;
    [SerializeField]
    private float iframeTime = 1.5f;
    #endregion
    #region Unity Method
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Expects PlayerManager three parent levels up; this throws if the hierarchy is shallower.
        playerManager = transform.parent.transform.parent.transform.parent.GetComponent<PlayerManager>();
        // Replaces any slider set in the inspector with the scene object named "ExpSlider".
        expSlider = GameObject.Find("ExpSlider").GetComponent<Slider>();
        expTrailFX = GameObject.Find("ExpTrailFX");
    }

    private void Update()
    {       
        UpdateExpUI();
        ExpBarFX();
    }
    #endregion
    #region End Method
    private void UpdateExpUI()
    {
        // Truncates the float exp to int before it is stored and shown.
        playerStats.playerExp = (int)currentExp;
        expSlider.value = playerStats.playerExp;
        // Reset every frame, so bounds set by LevelUp last only until the next Update.
        expSlider.maxValue = playerStats.playerExpTotal;
        expSlider.minValue = 0;
    }
    private void ExpBarFX()
    {
        float sliderValue = expSlider.value;

        // The effect shows only once the bar holds exp above zero.
        if(sliderValue>defaultValue)
        {
            expFX = expTrailFX.transform.GetChild(0).gameObject;
            expFX.SetActive(true);
            // The slider value becomes a local x offset: 12 exp puts the point 12 units along its
            // parent.
            ExpPoint.transform.localPosition = new Vector2(sliderValue, 0);
            pos = ExpPoint.transform.position;
            expFX.transform.position = pos;
        }
    }
    #endregion
    #region Level Up
    /// <summary>
    /// Takes the exp from the stats and the requirement of the current level from the stage.
    /// </summary>
    public void UpdateState()
    {
        currentExp = playerStats.playerExp;
        stageController.LevelUp(playerStats.playerLevel);
        requiredExp = stageController.requiredExp;
    }

    /// <summary>
    /// Reaching the stage's required exp raises the current level; OnLevelUp then starts the
    /// level-up, which applies it through DelayLevelUp.
    /// </summary>
    public void CalculateLevel(int level, int exp)
    {
        // Example: level 2, exp 50 and a requirement of 40 set the current level to 3. The event
        // fires on every call that meets the requirement.
        currentExp = exp;
        if (exp >= requiredExp)
        {
            playerStats.currentPlayerLevel = level + 1;
            OnLevelUp?.Invoke();
        }
    }

    /// <summary>
    /// The invulnerable frames after a hit; OnIframe ends them.
    /// </summary>
    public IEnumerator GetIframe()
    {
        // Waits iframeTime, 1.5 seconds unless set in the inspector.
        yield return HelperFunctions.GetWaitForSeconds(iframeTime);
        OnIframe?.Invoke();
    }

    public void DelayLevelUp()
    {
        LevelUp();
    }

    public void LevelUp()
    {
        // Called before the level increment, so it runs with the old level.
        playerManager.InitialStats();
        playerStats.playerLevel += 1;
        // At or past the last entry of expToLevelUp, the slider and requirement stay unchanged.
        if (playerStats.playerLevel >= playerManager.expToLevelUp.Length)
        {
            return;
        }
        expSlider.maxValue = playerManager.expToLevelUp[playerStats.playerLevel];
        stageController.LevelUp(playerStats.playerLevel);

        requiredExp = stageController.requiredExp;
        expSlider.minValue = playerStats.playerExpTotal;
    }
    #endregion
}
