/// <summary>
/// Game-wide constants.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Objectives, and so stars, per mission; the mission database holds four for each.
    /// </summary>
    public const int NUM_OBJECTIVES = 4;
}
