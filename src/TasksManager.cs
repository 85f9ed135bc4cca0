/*
 * Adds progress to every task whose target matches a reported action, then saves the game data.
 * Regular tasks and achievements advance together. Side missions advance only within the current
 * set, and the "mission" tip then follows whether that set is complete.
 */
using SelectableEntity;

public class TasksManager
{
    private static TasksManager _instance;
    public static TasksManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TasksManager();
            }
            return _instance;
        }
    }

    public void PlayerDidThis(TaskTarget target, int amount, int extra = -1)
    {
        Advance(TasksData.tasks, target, amount);
        Advance(Achievements.achievements, target, amount);
        GameDataInfo.Instance.Save();
    }

    public void PlayerDidSideMission(TaskTarget target, int amount, int extra)
    {
        MissionSet[] sets = SideMissions.Instance().sideMissionsArray;
        int set = GameDataInfo.Instance.currentSideMissionSet;
        // Past the last set there is nothing to advance, so nothing is saved and the tip is left
        // as it is.
        if (set < sets.Length)
        {
            Advance(sets[set].missions, target, amount);
            GameDataInfo.Instance.Save();
            NotificationsObserver.instance.SetTip("mission", SideMissions.Instance().CurrentSetCompleted());
        }
    }

    private static void Advance(TaskInfo[] tasks, TaskTarget target, int amount)
    {
        foreach (TaskInfo task in tasks)
        {
            if (task.target == target)
            {
                // The progress setter caps at the task's amount: progress 4 of 5 plus 3 stores 5.
                task.progress += amount;
            }
        }
    }
}
