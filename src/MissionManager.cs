using System.Collections.Generic;

public enum MissionType
{
    Score
}

public class Mission
{
    public MissionType type;
    public int amount;
}

/// <summary>
/// The running level's missions; GamePlay's level load adds them.
/// </summary>
public class MissionManager
{
    public List<Mission> missions = new List<Mission>();

    /// <summary>
    /// The level's mission of this type, or null when it has none.
    /// </summary>
    public Mission GetMission(MissionType type)
    {
        return missions.Find(mission => mission.type == type);
    }
}
