/// <summary>
/// Player levels and the bounds of the items' random drift points.
/// </summary>
public static class Constants
{
    public const int PlayerLevel0 = 0;
    public const int PlayerLevel1 = 1;
    public const int PlayerLevel2 = 2;
    public const int PlayerLevel3 = 3;
    public const int PlayerLevel4 = 4;
    public const int PlayerLevel5 = 5;
    public const int PlayerLevel6 = 6;
    public const int PlayerLevel7 = 7;
    public const int PlayerLevel8 = 8;
    public const int PlayerLevel9 = 9;

    public const float RandomPointX1 = -8f;
    public const float RandomPointX2 = 8f;
    public const float RandomPointY1 = -4f;
    public const float RandomPointY2 = 4f;
}
