using SelectableEntity;

public static class Achievements
{
    public static TaskInfo[] achievements;

    public static void LoadFile()
    {
        achievements = Utils.LoadData<MissionSet>("Achievements").missions;
    }
}
