// Pickup counts of the current run.
public class GameStats
{
    private static GameStats _instance;
    /// <summary>
    /// Created on first read; nothing in this class resets the counts, so they last for the process
    /// unless code writes the fields.
    /// </summary>
    public static GameStats Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameStats();
            }
            return _instance;
        }
    }

    public int doubleMultiplierPickups;
    public int coinMagnetsPickups;
    public int doubleCoinsPickups;
    public int flypackPickups;
}
