/// <summary>
/// How a level is limited: by moves or by seconds.
/// </summary>
public enum Mode
{
    moves,
    time
}

/// <summary>
/// The running level's settings; GamePlay's level load sets the mode.
/// </summary>
public class LevelData
{
    public static Mode mode;
}
