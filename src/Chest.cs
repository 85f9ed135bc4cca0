// What each kind of chest gives.
public class Chest
{
    public static Chest data;

    public Reward[] sliver;
    public Reward[] gold;

    public static void LoadFile()
    {
        data = Utils.LoadData<Chest>("Chest");
    }
}
