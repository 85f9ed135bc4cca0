// Coin prices of each upgrade level of the power-ups.
public class Upgrades
{
    public static Upgrades data;

    public int[] headsprint;
    public int[] scorebooster;

    public static void LoadFile()
    {
        data = Utils.LoadData<Upgrades>("Upgrades");
    }
}
