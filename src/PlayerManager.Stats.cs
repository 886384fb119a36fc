using System.Collections;
using UnityEngine;

/// <summary>
/// The level, health and HUD half of the player: what the level-up and stack paths call.
/// </summary>
public partial class PlayerManager : MonoBehaviour
{
	/// <summary>
	/// Refills health for the level that starts now.
	/// </summary>
	public void InitialStats()
	{
		this.hp = this.playerStats.health;
	}

	/// <summary>
	/// A hit cancels the exp gain effect that eating started.
	/// </summary>
	private void ErasePlusExp(GetEnemyStats increase)
	{
		this.isPlayFX = false;
		this.expTrailFX.SetActive(false);
	}

	/// <summary>
	/// Runs on UpdateExp.OnLevelUp: the trail effect plays first, then the pending level-up is
	/// marked and applied.
	/// </summary>
	private IEnumerator LevelUpController()
	{
		yield return base.StartCoroutine(this.PlayFX(base.transform.position.x, base.transform.position.y));
		this.CheckLevelUp();
		this.DelayLevelUp();
	}

	/// <summary>
	/// Exp needed for each level, indexed by the player level.
	/// </summary>
	public int[] expToLevelUp;

	public float hp;

	[SerializeField]
	private HUD hud;

	[SerializeField]
	private CameraController cameraController;

	[SerializeField]
	private Animator animSkin;

	[SerializeField]
	private DinoPlayerScript dinoManagerOBJ;

	[SerializeField]
	private GameObject popupPauseTime;

	[SerializeField]
	private GameObject clockPauseTimeFX;

	private float countPlayPauseTime = 3f;

	private Coroutine stackExpCalculator;

	private readonly WaitForSeconds fastExpStart = HelperFunctions.GetWaitForSeconds(0.1f);
}
