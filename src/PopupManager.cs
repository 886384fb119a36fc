using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides the game scene's popups; activePopup is the popup that stops play shown last.
/// The buff indicators show without taking it, so pickups go on while they show.
/// </summary>
public class PopupManager : MonoBehaviour
{
    public static PopupManager Instance;

    public GameObject activePopup;

    [SerializeField] private GameObject popupContinue;
    [SerializeField] private GameObject popupLeaderboard;
    [SerializeField] private GameObject popupOut;
    [SerializeField] private GameObject popupReviveOut;
    [SerializeField] private GameObject popupStackExpBuff;
    [SerializeField] private GameObject popupDoubleBuff;
    [SerializeField] private GameObject popupBomBoost;
    [SerializeField] private GameObject popupGameOver;

    /// <summary>
    /// The pause, speed and stack count are the game's; the popups read and set them here.
    /// </summary>
    public bool isPause
    {
        get { return GameManager.Instance.isPause; }
        set { GameManager.Instance.isPause = value; }
    }

    public float gameSpeed => GameManager.Instance.gameSpeed;

    public int stackExpBuffCount
    {
        get { return GameManager.Instance.stackExpBuffCount; }
        set { GameManager.Instance.stackExpBuffCount = value; }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Show(GameObject popup)
    {
        popup.SetActive(true);
        activePopup = popup;
    }

    private void Hide(GameObject popup)
    {
        popup.SetActive(false);
        IsActive();
    }

    public void ActivePopupContinue() => Show(popupContinue);
    public void LeaderboardShow() => Show(popupLeaderboard);
    public void ActivePopupOut() => Show(popupOut);
    public void ActiveReviveOut() => Show(popupReviveOut);
    public void ActiveStackExpBuff() => popupStackExpBuff.SetActive(true);
    public void ActiveStackExpOut() => Hide(popupStackExpBuff);
    public void ActiveDoubleBuff()
    {
        GameManager.Instance.isDouble = true;
        popupDoubleBuff.SetActive(true);
    }
    public void ActiveDoubleBuffOut() => Hide(popupDoubleBuff);
    public void ActiveBomBoost() => popupBomBoost.SetActive(true);
    public void ActivePopupGameOver() => Show(popupGameOver);

    /// <summary>
    /// Clears activePopup once that popup has been hidden.
    /// </summary>
    public void IsActive()
    {
        if (activePopup != null && !activePopup.activeSelf)
        {
            activePopup = null;
        }
    }

    public static void CloseAllPopup()
    {
        if (Instance == null)
        {
            return;
        }
        foreach (GameObject popup in new List<GameObject> { Instance.popupContinue, Instance.popupLeaderboard, Instance.popupOut, Instance.popupReviveOut,
            Instance.popupStackExpBuff, Instance.popupDoubleBuff, Instance.popupBomBoost, Instance.popupGameOver })
        {
            popup.SetActive(false);
        }
        Instance.activePopup = null;
    }
}
