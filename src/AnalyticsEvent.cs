/// <summary>
/// Names analytics events for level start, completion, failure and checkpoint, and for earning and
/// spending virtual currency, as reassignable static strings.
/// </summary>
public static class AnalyticsEvent
{
    public static string LEVEL_START = "level_start";
    public static string LEVEL_COMPLETE = "level_complete";
    public static string LEVEL_FAIL = "level_fail";

    public static string EARN_VIRTUAL_CURRENCY = "earn_virtual_currency";
    public static string SPEND_VIRTUAL_CURRENCY = "spend_virtual_currency";

    public static string LEVEL_CHECKPOINT = "level_checkpoint";
}
