/*
 * Slides a coloured text notice in and out in response to AdsMaxManager's prepare-to-show event.
 * When the argument is true, it shows a green notice and sets SceneManager.isLoadLevel one second
 * later. When it is false, it shows a red notice and, two seconds later, either plays a reward ad
 * or, if none is ready, sets isLoadLevel after another second and slides the notice away. Show and
 * Hide move the RectTransform between the two serialized positions, and Hide deactivates the
 * object once it is out of view.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

public class AdsWarning : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _tmpContent;
    /// <summary>
    /// Anchored positions on screen and off screen; _time is the duration of both slides.
    /// </summary>
    [SerializeField] Vector3 _posShow, _posHide;
    [SerializeField] float _time;

    /// <summary>
    /// Cached in Awake, which Unity runs only once the object has been active, so the object must
    /// be active once before the subscription exists.
    /// </summary>
    RectTransform _rect;

    void Awake()
    {
        _rect = GetComponent<RectTransform>();
        // Kept while the notice is hidden, so a later ad can show it again.
        AdsMaxManager.OnPrepareShowPopupIntersAds += OnPrepareShowLoopIntersAds;
    }

    private void OnDestroy()
    {
        AdsMaxManager.OnPrepareShowPopupIntersAds -= OnPrepareShowLoopIntersAds;
    }

    private void OnPrepareShowLoopIntersAds(bool isPrepareShow)
    {
        if (isPrepareShow)
        {
            transform.gameObject.SetActive(true);
            _tmpContent.color = GameConstants.GreenColor;
            _tmpContent.SetText("An AD will be displayed after this level and will start shortly");
            DOVirtual.DelayedCall(1F, delegate { SceneManager.isLoadLevel = true; });

            Show();
        }
        else
        {
            _tmpContent.color = GameConstants.RedColor;
            _tmpContent.SetText("A problem has occurred while loading this AD.\nAD will be shown at the next level");
            Show();
            // When a reward ad is ready, this code neither hides the notice nor sets isLoadLevel,
            // and the callback given to ShowRewardAd is empty.
            DOVirtual.DelayedCall(2F, delegate
            {
                if (AdsMaxManager.IsRewardAdReady())
                {
                    AdsMaxManager.ShowRewardAd((playReward) =>
                    {
                    });
                }
                else
                {
                    DOVirtual.DelayedCall(1F, delegate { SceneManager.isLoadLevel = true; });
                    Hide();

                }
            });


        }

    }

    [ContextMenu("Show")]
    public void Show()
    {
        // Starting from _posHide every time makes each call replay the full slide, wherever an
        // earlier tween left the panel.
        _rect.anchoredPosition = _posHide;
        _rect.DOAnchorPos(_posShow, _time).SetEase(Ease.OutExpo);
    }

    IEnumerator IE_CountDown()
    {
        yield return YieldInstructionCache.WaitForSecondsRealtime(5F);
    }

    [ContextMenu("Hide")]
    public void Hide()
    {
        _rect.DOAnchorPos(_posHide, _time).OnComplete(() => gameObject.SetActive(false)).SetEase(Ease.InExpo);
    }
}
