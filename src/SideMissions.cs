/*
 * Loads the side-mission sets from JSON and tells whether the player's current set is finished.
 * Instance() is null until LoadFile runs.
 */
using System;
using SelectableEntity;

[Serializable]
public class MissionSet
{
    public TaskInfo[] missions;
}

public class SideMissions
{
    private static SideMissions _instance;

    public MissionSet[] sideMissionsArray;

    public static SideMissions Instance()
    {
        return _instance;
    }

    public static void LoadFile()
    {
        _instance = Utils.LoadData<SideMissions>("SideMissions");
    }

    // Past the last set every set is done.
    public bool CurrentSetCompleted()
    {
        int set = GameDataInfo.Instance.currentSideMissionSet;
        // With 2 sets, set index 2 counts as done; otherwise each mission's saved progress must
        // reach its amount, and a set with no missions counts as done.
        return set >= sideMissionsArray.Length ||
            Array.TrueForAll(sideMissionsArray[set].missions, m => m.progress >= m.amount);
    }
}
