/*
 * Counts a three-second buff down from each enable and shows the remaining share as the Image
 * fill. When it runs out, lowers GameManager's stackExpBuffCount if it is positive and calls
 * DisableStackExp.
 */
using UnityEngine;
using UnityEngine.UI;

public class StackExpTime : MonoBehaviour
{
    [SerializeField] private GameManager gameManager;

    private float buffTime = 0f;
    private readonly float defaultValue = 3f;


    [SerializeField] private Image Image;

    void OnEnable()
    {
        buffTime = defaultValue;
    }
    private void OnDisable()
    {
        Image.fillAmount = 0f;
    }

    private void Update()
    {
        if (gameManager.isPause)
        {
            return;
        }
        if(gameManager.isPlayAnimation)
        {
            return;
        }    buffTime -= Time.deltaTime;
        // The fill runs from 1 to 0; for example, 1.5 seconds left gives 0.5.
        Image.fillAmount = buffTime / defaultValue;
        if (buffTime < 0f)
        {
            if(gameManager.stackExpBuffCount > 0)
            {
                gameManager.stackExpBuffCount--;
            }
            
            gameManager.DisableStackExp();
        }
        
    }

}
