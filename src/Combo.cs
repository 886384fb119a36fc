/*
 * Runs a combo counter whose label, bar width and background fill follow the current count, with a
 * ring that shows the time left before the count decays. Enabling the object adds one to the count
 * and restarts the timer. Each FixedUpdate step drains the timer, and each time it runs out the
 * count drops by one and the timer restarts. Disabling the object resets the count and both fills.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Combo : MonoBehaviour
{
    [SerializeField]
    private GameObject ComboObject;
    [SerializeField]
    private TextMeshProUGUI comboTxt;
    [SerializeField]
    private RectTransform comboRect;
    [SerializeField]
    private Image BG;
    [SerializeField]
    private Image Flame;
    [SerializeField] 
    private RectTransform FlameRect;
    [SerializeField]
    private Image comboTimeRing;
    /// <summary>
    /// Timer in units of 8 per combo step; it drops by twice the elapsed time, so one step lasts
    /// about 4 seconds.
    /// </summary>
    private float time;
    private float combo;
    /// <summary>
    /// Ring fill captured at enable time, used as the full-timer value.
    /// </summary>
    private float defaultFillAmount;

    private void OnEnable()
    {
        defaultFillAmount = comboTimeRing.fillAmount;
        combo++;
        time = 8;
        ChainCombo();
    }

    private void OnDisable()
    {
        combo = 0;
        BG.fillAmount = 1;
        comboTimeRing.fillAmount = 1;
    }

    /// <summary>
    /// The label and width use the count before the clamp, so a count of 12 shows "COMBO: 12" at
    /// width 60, then is cut to 10 and gives a full fill.
    /// </summary>
    private void ChainCombo()
    {
        Debug.Log("Combo Count: " + combo);
        comboTxt.text = "COMBO: " + combo.ToString();
        comboRect.sizeDelta = new Vector2(combo * 5f, comboRect.rect.height);
        if (combo > 10) combo = 10;
        // Float division: a count of 3 fills the background to 0.3.
        BG.fillAmount = combo / 10;
    }

    void FixedUpdate()
    {
        // Decay only while a count remains, so the count never goes below zero here.
        if (time<=0 && combo>0)
        {
            combo--;
            time = 8;
            ChainCombo();
        }

        if (combo>0)
        {
            // The ring drains from its enable-time fill to empty as the 8-unit timer runs out.
            comboTimeRing.fillAmount = time / 8 * defaultFillAmount;
            time -= Time.deltaTime*2;
        }
        else
        {
            comboTimeRing.fillAmount = 1;
        }
    }
}
