/*
 * Drives the player object in a level: it moves it right at the stats' horizontal speed inside the
 * stage bounds, turns trigger contacts with enemies, stack-exp pickups and finish points into exp,
 * level and damage changes, and ends the game when it falls below a height. Exp progress lives in
 * the shared PlayerStatsSO, and UpdateExp computes levels and raises the level-up and
 * invulnerability events this class listens to. A stack-exp coroutine counts stackExp up toward
 * baseExp, and StackExpExpired zeroes it again. Several singletons must already be assigned,
 * because Awake and Start read them directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class PlayerManager : MonoBehaviour
{
	public static PlayerManager Instance { get; private set; }

	private void Awake()
	{
		// Only the first instance registers as the singleton; a later one destroys its own game
		// object.
		if (PlayerManager.Instance == null)
		{
			PlayerManager.Instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		// The FX objects are found by hierarchy path and hidden at once, so PlayFX and PlusExp can
		// toggle them later.
		this.expTrailFX = GameObject.Find("FX/ExpTrailFX");
		this.LevelUpFX_2 = GameObject.Find("FX/LevelUpFX_2");
		this.expTrailFX.SetActive(false);
		this.LevelUpFX_2.SetActive(false);
		if (!this.isStackActive)
		{
			this.StackExpActive();
		}
		UpdateExp.Instance.UpdateState();
		DinoPlayerScript.Instance.SetHorizontalSpeed();
	}

	private void Start()
	{
		// Runs after every Awake, so singletons that assign Instance in their own Awake are
		// available to cache here.
		this.leanFinger = new LeanFinger();
		this.boxCollider = base.gameObject.GetComponent<BoxCollider2D>();
		this.popupManager = PopupManager.Instance;
		this.healthBarShake = HealthBarShake.Instance;
		this.dinoShake = DinoShake.Instance;
		this.updateExp = UpdateExp.Instance;
		this.stageController = StageController.Instance;
		this.playerController = PlayerController.instance;
		this.playerSpawn = PlayerSpawn.Instance;
		this.gameManager = GameManager.Instance;
		this.iconChange = IconPlayerChange.Instance;
		this.sprite = base.GetComponentInChildren<SpriteRenderer>();
	}

	private void OnEnable()
	{
		// Each subscription is paired with a removal in OnDisable, so the static events don't call
		// back into a disabled or destroyed player.
		UpdateExp.OnLevelUp += this.PlayerLevelUp;
		UpdateExp.OnIframe += this.EndIframe;
		DinoHideScript.OnGetOutOfHiding += this.DelayReviveButton;
	}

	private void OnDisable()
	{
		UpdateExp.OnLevelUp -= this.PlayerLevelUp;
		UpdateExp.OnIframe -= this.EndIframe;
		DinoHideScript.OnGetOutOfHiding -= this.DelayReviveButton;
	}

	private void DelayReviveButton()
	{
		// Run on GameManager rather than this object, so the delay still completes if the player
		// is deactivated in the meantime.
		GameManager.Instance.StartCoroutine(this.DelayRevive());
	}

	private IEnumerator DelayRevive()
	{
		this.popupManager.ActivePopupOut();
		yield return new WaitForSeconds(1f);
		this.popupManager.ActiveReviveOut();
		yield break;
	}

	private void Update()
	{
		// Falling below height1 finishes the game once; isFalse then keeps it from running again.
		if (!this.isFalse && base.transform.position.y < GameOverController.Instance.height1)
		{
			this.boolFinishGame();
		}
		if (this.isFalse)
		{
			return;
		}
		if (this.isPlaying)
		{
			if (this.isChooseMode)
			{
				return;
			}
			// The speed is multiplied by Time.deltaTime, so movement is per second, and the bounds
			// clamp is applied after the step in the same frame.
			base.transform.position += new Vector3(this.playerStats.HorizontalSpeed(), 0f, 0f) * Time.deltaTime;
			this.RestrictedMoving();
			Debug.Log(this.boxCollider.size.y.ToString() + "-" + this.boxCollider.size.x.ToString());
		}
		if (this.isLevelUp)
		{
			// While a level-up is pending, the current stackExp is copied every frame;
			// StackExpBuff later reads this copy.
			this.stackExpHolder = this.playerStats.stackExp;
		}
	}

	private void FlipPlayer()
	{
		// The sprite is only ever set to flipped here, when any collider on layerFlipSprite lies
		// within 5 units.
		if (Physics2D.OverlapCircle(base.transform.position, 5f, this.layerFlipSprite))
		{
			this.sprite.flipX = true;
		}
	}

	private void RestrictedMoving()
	{
		// The y axis is clamped against the stage's minZ and maxZ, and x against minX and maxX.
		if (base.transform.position.y < this.stageController.minZ)
		{
			base.transform.position = new Vector3(base.transform.position.x, this.stageController.minZ, base.transform.position.z);
		}
		if (base.transform.position.y > this.stageController.maxZ)
		{
			base.transform.position = new Vector3(base.transform.position.x, this.stageController.maxZ, base.transform.position.z);
		}
		if (base.transform.position.x > this.stageController.maxX)
		{
			base.transform.position = new Vector3(this.stageController.maxX, base.transform.position.y, base.transform.position.z);
		}
		if (base.transform.position.x < this.stageController.minX)
		{
			base.transform.position = new Vector3(this.stageController.minX, base.transform.position.y, base.transform.position.z);
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// The stack buff is applied before enemy handling, so a contact first uses the held stack
		// and then the enemy's exp.
		this.StackExpBuff(collision);
		this.ColliderBehaviour(collision);
		if (collision.CompareTag("FinishPoint") && this.isLevelUp)
		{
			// A finish point ends the stage when a level-up is pending or when choose mode is on,
			// and the latter case also turns choose mode off.
			this.stageController.SetIsWhichStageEqualsFinish();
			this.playerController.AfterFinish();
		}
		if (collision.CompareTag("FinishPoint") && this.isChooseMode)
		{
			this.stageController.SetIsWhichStageEqualsFinish();
			this.isChooseMode = false;
		}
	}

	private void StackExpBuff(Collider2D collision)
	{
		if (this.playerStats.HasExpStack)
		{
			if (collision.CompareTag("StackExp"))
			{
				// The net effect is baseExp = stackExpHolder * 2: with a holder of 10, any old
				// baseExp is added then subtracted, leaving 20.
				this.stackExpTemp = this.playerStats.baseExp;
				this.playerStats.baseExp = this.playerStats.baseExp + this.stackExpHolder * 2;
				this.playerStats.baseExp = this.playerStats.baseExp - this.stackExpTemp;
				this.stackExpHolder = 0;
			}
		}
	}

	private void ColliderBehaviour(Collider2D collision)
	{
		if (collision.CompareTag("EnemyLV1") || collision.CompareTag("AirEnemy") || collision.CompareTag("EnemyLV2"))
		{
			GetEnemyStats increase = collision.GetComponent<GetEnemyStats>();
			this.CheckGetDamage(increase);
		}
	}

	private void CheckGetDamage(GetEnemyStats increase)
	{
		// The enemy's bonusExp and the current level are saved first; PlusExp writes the bonus
		// back, and the level is compared after CalculateLevel.
		this.stackExpTemp = increase.EnemyStats.bonusExp;
		this.tempLevel = this.playerStats.currentPlayerLevel;
		LoseStackExpScript loseStackExpScript = new LoseStackExpScript(TempPlayerStats.Instance.GetTempBaseExp(), this.playerStats.reduce, this.playerStats.stackExp, increase.EnemyStats.exp, this.isCombo);
		loseStackExpScript.sumExp(loseStackExpScript.getNewExp());
		this.isCombo = false;
		// Exp is gained when the player isn't invulnerable, or always when the enemy is flagged
		// isSuiko; otherwise the hit costs the stack.
		if (!this.isGetDamage || increase.EnemyStats.isSuiko)
		{
			this.playerStats.baseExp = loseStackExpScript.GetTempBaseExp();
			this.playerStats.playerExp = this.playerStats.playerExp + increase.EnemyStats.exp;
			UpdateExp.Instance.CalculateLevel(this.playerStats.currentPlayerLevel, this.playerStats.playerExp);
			this.hp = this.playerStats.health;
			// If the level did not rise, PlusExp restarts the stack; if it did, only the bite
			// sound plays here.
			if (this.tempLevel >= this.playerStats.currentPlayerLevel)
			{
				this.PlusExp(increase);
			}
			else
			{
				this.PlayBiteSound();
			}
		}
		else
		{
			// isGetDamage is cleared and then Iframe sets it true again, so the player leaves this
			// branch invulnerable.
			this.hp = 0f;
			this.isGetDamage = false;
			this.StackExpExpired();
			this.ErasePlusExp(increase);
			this.Iframe();
			this.updateExp.UpdateState();
		}
		this.healthBarShake.Shake(this.playerStats.ValueHealthBar());
	}

	public void Iframe()
	{
		this.isGetDamage = true;
		// The invulnerable window ends when UpdateExp raises OnIframe, which calls EndIframe.
		base.StartCoroutine(this.updateExp.GetIframe());
	}

	private void EndIframe()
	{
		this.hp = this.playerStats.health;
		// SetBool is called by its name as a string, so renaming it would silently stop
		// isGetDamage from being cleared.
		base.Invoke("SetBool", 1f);
	}

	private void SetBoolGetDamage()
	{
		this.isDoShake = false;
	}

	private void SetBool()
	{
		this.isGetDamage = false;
	}

	private void CheckLevelUp()
	{
		// tempLevel is the level saved in CheckGetDamage before the exp was added.
		this.isLevelUp = (this.playerStats.currentPlayerLevel > this.tempLevel);
		this.isDoShake = false;
	}

	private void PlusExp(GetEnemyStats increase)
	{
		this.isDoShake = false;
		this.isPlayFX = true;
		this.PlayBiteSound();
		this.updateExp.CalculateLevel(this.playerStats.currentPlayerLevel, this.playerStats.playerExp);
		this.playerStats.DefaultValue(this.defaultValue);
		// The stack collected so far is banked into baseExp before the next stack run starts from
		// it.
		this.playerStats.baseExp += this.playerStats.stackExp;
		increase.EnemyStats.bonusExp = this.stackExpTemp;
		increase.MyValue(increase.EnemyStats);
		this.EndIframe();
		// Only the running StackExpCalculator is stopped, before StackExpActive starts the next
		// one; the level-up, invulnerable-frame and pause-time coroutines go on.
		if (this.stackExpCalculator != null)
		{
			base.StopCoroutine(this.stackExpCalculator);
		}
		this.StackExpActive();
		this.expTrailFX.SetActive(false);
	}

	private void PlayBiteSound()
	{
		AudioController.Instance.PlaySFX(AudioController.Instance.foodConsumed);
	}

	private void PlayerLevelUp()
	{
		base.StartCoroutine(this.LevelUpController());
	}

	private void DelayLevelUp()
	{
		this.updateExp.DelayLevelUp();
		this.updateExp.UpdateState();
	}

	private IEnumerator PlayFX(float posX, float posY)
	{
		// A copy is spawned as a child of the player; after half a second the template is hidden
		// and the pending level-up is cleared.
		UnityEngine.Object.Instantiate<GameObject>(this.expTrailFX, base.transform);
		yield return new WaitForSeconds(0.5f);
		this.expTrailFX.SetActive(false);
		this.IsLevelUpSetBool();
		yield break;
	}

	private void FinishGame()
	{
		// boolFinishGame is invoked by its name as a string two seconds later.
		base.Invoke("boolFinishGame", 2f);
	}

	private void IsLevelUpSetBool()
	{
		this.isLevelUp = false;
	}

	public void StackExpActive()
	{
		// A stack only starts while playing with a positive baseExp; reduce is 5 percent of
		// playerExp, e.g. 200 gives 10.
		if (this.isPlaying && this.playerStats.baseExp > 0)
		{
			this.playerStats.reduce = this.playerStats.playerExp * 5 / 100;
			this.playerStats.playerState = PlayerState.HaveStackExp;
			this.playerStats.HasExpStackValue();
			// The handle is kept so PlusExp and StackExpExpired can stop this particular
			// coroutine.
			this.stackExpCalculator = base.StartCoroutine(this.StackExpCalculator());
			this.isStackActive = true;
		}
	}

	private IEnumerator StackExpCalculator()
	{
		while (this.isPlaying)
		{
			// stackExp rises by 1 per step until it reaches baseExp. With baseExp 3 it goes 1, 2,
			// 3, then the loop breaks and StackExpExpired resets it to 0.
			if (this.playerStats.stackExp > this.playerStats.baseExp)
			{
				this.playerStats.stackExp = this.playerStats.baseExp;
				break;
			}
			this.playerStats.stackExp++;
			this.isNotHaveExpWhenStack = false;
			this.hud.BarAnimation();
			this.hud.StackExpSetActive();
			if (this.playerStats.stackExp >= this.playerStats.baseExp)
			{
				break;
			}
			yield return this.fastExpStart;
		}
		this.StackExpExpired();
		yield break;
	}

	public void StackExpExpired()
	{
		// Resets the stack and the HUD; this runs when a calculator ends, on damage, and through
		// PlusExp before a restart.
		this.playerStats.stackExp = 0;
		this.playerStats.playerState = PlayerState.NotHaveStackExp;
		this.playerStats.HasExpStackValue();
		this.hud.BarAnimation();
		this.hud.StackExpSetActive();
		// The running calculator is stopped through the handle that StackExpActive kept.
		if (this.stackExpCalculator != null)
		{
			base.StopCoroutine(this.stackExpCalculator);
		}
		this.isStackActive = false;
	}

	private void boolFinishGame()
	{
		this.gameManager.FinishGame();
		this.cameraController.SnapToPosition();
		// Setting isFalse makes Update return early from now on, so the game is finished only
		// once.
		this.isFalse = true;
	}

	private IEnumerator GameOver()
	{
		this.gameManager.Hide();
		this.gameManager.GameOverMenu();
		yield return new WaitForSeconds(1.5f);
		// Analytics are sent 1.5 seconds after the game-over menu, tagged with the active scene
		// name.
		AnalyticsNotificationManager.Instance.SendGameOverAnalytics(SceneManager.GetActiveScene().name);
		yield break;
	}

	private void Restart()
	{
		// The old icon's animator flag is cleared before iconChange.Restart changes the current
		// icon, and then the new icon's flag is set.
		this.animSkin.SetBool(this.iconChange.AnimNameCurrentIcon(), false);
		this.iconChange.Restart();
		this.animSkin.SetBool(this.iconChange.AnimNameCurrentIcon(), true);
		this.dinoManagerOBJ.Restart();
		this.healthBarShake.Restart();
		this.updateExp.UpdateState();
		this.cameraController.SnapToPosition();
		this.expTrailFX.SetActive(false);
		this.popupManager.ActiveStackExpOut();
	}

	private void BreakThrough()
	{
		this.playerStats.surviveBreakThrough(1f);
	}

	private void DontBreakThrough()
	{
		this.playerStats.DontsurviveBreakThrough(1f);
	}

	public void StartPauseTimeCountdown()
	{
		this.isPauseTime = true;
		base.StartCoroutine(this.PopupSettingTime());
	}

	private IEnumerator PopupSettingTime()
	{
		while (this.isPauseTime)
		{
			// Time.deltaTime is scaled by the 0.3 time scale, so a count of 3 takes about 10
			// unscaled seconds. At zero, normal speed returns and the count resets to 3.
			this.countPlayPauseTime -= 1f * Time.deltaTime;
			this.popupPauseTime.SetActive(true);
			this.clockPauseTimeFX.SetActive(true);
			Time.timeScale = 0.3f;
			if (this.countPlayPauseTime <= 0f)
			{
				Time.timeScale = 1f;
				this.popupPauseTime.SetActive(false);
				this.clockPauseTimeFX.SetActive(false);
				this.isPauseTime = false;
				this.countPlayPauseTime = 3f;
			}
			yield return null;
		}
		yield break;
	}

	private void BackToMenu()
	{
		// Menu and game state are reset before the player's own visuals and FX.
		this.gameManager.ShowMenu();
		this.gameManager.Restart();
		this.Restart();
	}

	private void LeaderboardShow()
	{
		SparkLeaderboardController.Instance.DelayShowLeaderboard();
	}

	[SerializeField]
	private LeanDragTranslate dragTranslate;

	private PopupManager popupManager;

	private HealthBarShake healthBarShake;

	private DinoShake dinoShake;

	public PlayerStatsSO playerStats;

	private LeanFinger leanFinger;

	private PlayerController playerController;

	private StageController stageController;

	private UpdateExp updateExp;

	private PlayerSpawn playerSpawn;

	private GameManager gameManager;

	private IconPlayerChange iconChange;

	public BoxCollider2D boxCollider;

	public Vector2 Current;

	public Vector2 Previous;

	public float Threshold;

	public bool Step;

	[Header("State")]
	public bool isPlaying;

	public bool isLevelUp;

	public bool isStackActive;

	public bool isGetDamage;

	public bool isDoShake;

	public bool isPlayFX;

	public bool isFalse;

	public bool isPauseTime;

	public bool isCombo;

	public bool isChooseMode;

	public bool isNotHaveExpWhenStack;

	private SpriteRenderer sprite;

	private GameObject LevelUpFX_2;

	private GameObject expTrailFX;

	private readonly int defaultValue;

	private LayerMask layerFlipSprite;

	private LayerMask enemyLayer;

	private readonly int doubleExp;

	private readonly float epsilon;

	private int expNeed;

	/// <summary>
	/// The stackExp copied during a level-up, consumed and zeroed by StackExpBuff.
	/// </summary>
	private int stackExpHolder;

	/// <summary>
	/// Scratch value: the saved enemy bonusExp in the damage path, and the old baseExp in
	/// StackExpBuff.
	/// </summary>
	private int stackExpTemp;

	/// <summary>
	/// The player level saved before an enemy's exp is added, used to detect a level rise.
	/// </summary>
	private int tempLevel;

	private Quaternion quaternion;

	public static event PlayerManager.OnChangeCombo OnCombo;

	public static event PlayerManager.OnChooseMode OnChooseModeScreen;

	public delegate void OnChangeCombo();

	public delegate void OnChooseMode();
}
