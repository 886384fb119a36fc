/*
 * Hides the double-reward effect three seconds after enabling, when the game manager reports
 * double mode; disabling hides it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpSliderFX : MonoBehaviour
{
    [SerializeField]
    private GameObject doubleFX;
    [SerializeField]
    private GameManager gameManager;

    private void OnEnable()
    {
        StartFX();
    }

    void Update()
    {
    }

    private void OnDisable()
    {
        doubleFX.SetActive(false);
    }

    private void StartFX()
    {
        if (gameManager.isDouble)
        {
            // WaitForSeconds uses scaled time, so the delay stretches or stops with
            // Time.timeScale.
            StartCoroutine(DeactiveFX());
        }
    }
    private IEnumerator DeactiveFX()
    {
        yield return new WaitForSeconds(3);
        doubleFX.SetActive(false);
    }
}
