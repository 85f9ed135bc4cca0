/*
 * Loads the task list from the Tasks file's missions array.
 */
using SelectableEntity;

public static class TasksData
{
    public static TaskInfo[] tasks;

    public static void LoadFiles()
    {
        tasks = Utils.LoadData<MissionSet>("Tasks").missions;
    }
}
