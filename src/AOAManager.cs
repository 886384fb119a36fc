/// <summary>
/// Shows the app-open ad at start when AdsManager has one to show.
/// </summary>
public static class AOAManager
{
    public static void TryShowAOA()
    {
        if (AdsManager.Instance.IsCanShowAOA())
        {
            AdsManager.Instance.ShowAOA(true);
            AdsMaxManager.isShowOpenAd = true;
        }
    }
}
