/*
 * Holds the character speech lines, loaded from the Speak data file into the static data.
 */
namespace UI
{
    // The lines the characters say.
    public class UISpeakManager
    {
        public static UISpeakManager data;

        public string[] lines;

        public static void Load()
        {
            data = Utils.LoadData<UISpeakManager>("Speak");
        }
    }
}
