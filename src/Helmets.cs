public class Helmets
{
    public enum HelmType
    {
        normal,
        jump,
        magnet
    }

    public static Helmets data;

    // Puzzle pieces that unlock each helmet, by HelmType.
    public int[] pieces;

    public static void Load()
    {
        data = Utils.LoadData<Helmets>("Helmets");
    }
}
