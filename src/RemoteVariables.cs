/// <summary>
/// Defaults of the values that remote settings would tune.
/// </summary>
public static class RemoteVariables
{
    public static int ThreeStarsPercent = 80;
    public static int TwoStarsPercent = 50;
    public static int FreeContinues = 2;
}
