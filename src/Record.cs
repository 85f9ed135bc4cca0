// The last race's result: the player's ranking (1 to 3) and the three finishers in order.
public class Record
{
    private static Record _instance;
    public static Record Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Record();
            }
            return _instance;
        }
    }

    public int ranking;
    public PClient.SingleRaceHandleData first;
    public PClient.SingleRaceHandleData middle;
    public PClient.SingleRaceHandleData last;
    public int raceRunNum;
    public int raceRunCount;
}
