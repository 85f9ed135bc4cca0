/// <summary>
/// Kinds of player action that advance tasks, achievements and side missions.
/// </summary>
public enum TaskTarget
{
    WinRace,
    RunRace,
    HaveCharacters
}
