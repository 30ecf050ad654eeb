using UnityEngine;

/// <summary>
/// Game time and UI time. Game time is scaled by timeScaleGame (0 pauses the world), UI time is
/// not, so menus keep running while the game is paused or slowed.
/// </summary>
public static class EvTime
{
    public enum TimeMode
    {
        GAME_WORLD,
        UI
    }

    private static float gTimeScaleGame = 1f;
    private static float gElapsedGameTime;
    private static float gElapsedAt;

    public static float timeScaleGame
    {
        get { return gTimeScaleGame; }
        set { gTimeScaleGame = Mathf.Max(0f, value); }
    }

    public static float deltaGameTime
    {
        get { return Time.deltaTime * gTimeScaleGame; }
    }

    public static float deltaUiTime
    {
        get { return Time.unscaledDeltaTime; }
    }

    /// <summary>
    /// Game time since start: the engine time passed since the last read, scaled by
    /// timeScaleGame, is added on each read, so no frame is lost between reads.
    /// </summary>
    public static float elapsedGameTime
    {
        get
        {
            gElapsedGameTime += (Time.time - gElapsedAt) * gTimeScaleGame;
            gElapsedAt = Time.time;
            return gElapsedGameTime;
        }
    }

    public static float DeltaTime(TimeMode mode)
    {
        return mode == TimeMode.GAME_WORLD ? deltaGameTime : deltaUiTime;
    }
}
