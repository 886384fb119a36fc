/*
 * Hides two extra health icons at start, exposes a static instance, and toggles the run animation
 * on and off.
 */
using TMPro;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance = default;

    public GetPlayerStats GetPlayerStats;

    public Animator playerAnim;

    [SerializeField] private GameObject p_Health_2 = null;
    [SerializeField] private GameObject p_Health_3 = null;
    bool isFalse;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void Start()
    {
            // isFalse is never assigned, so it stays false and both icons start hidden.
            p_Health_2.gameObject.SetActive(isFalse);
            p_Health_3.gameObject.SetActive(isFalse);

        // Set in Start, not Awake, so scripts reading instance in their own Awake still see null.
        instance = this;
    }

    private void Update() { }
    private void GetDamage() { }

    public void Moving() => playerAnim.SetBool("FObj_IdleFrontToRun", true);
    public void Standing() => playerAnim.SetBool("FObj_IdleFrontToRun", false);

    /// <summary>
    /// Once the stage is finished the player stops running.
    /// </summary>
    public void AfterFinish() => Standing();
}
