/*
 * Holds one race recording and fills it from JSON, overwriting only the fields the text names.
 */
using UnityEngine;

public static class PClient
{
    // One race recording.
    public class SingleRaceHandleData
    {
        public int time;
        public string coutryCode;
        public string playerName;
        public int character;
        public int themeId;

        public void Parse(string text)
        {
            JsonUtility.FromJsonOverwrite(text, this);
        }
    }
}
