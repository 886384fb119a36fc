/*
 * Shows stack exp progress. The bar fills to stackExp over baseExp (2 of 5 gives 0.4), or 0 when
 * baseExp is not positive, and the stack object shows only while HasExpStack holds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stack exp bar of the game scene.
/// </summary>
public class HUD : MonoBehaviour
{
    [SerializeField] private PlayerStatsSO playerStats;
    [SerializeField] private Image stackExpBar;
    [SerializeField] private GameObject stackExpObject;

    public void BarAnimation()
    {
        stackExpBar.fillAmount = playerStats.baseExp > 0 ? (float)playerStats.stackExp / playerStats.baseExp : 0f;
    }

    public void StackExpSetActive()
    {
        stackExpObject.SetActive(playerStats.HasExpStack);
    }
}
