// Stand-in for the IvyCloud analytics service: records and logs each event, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class IvyCloud
{
    public static IvyCloud Instance = new IvyCloud();
    public List<string> Events = new List<string>();

    public void Statistics(string a, string b, string eventName, int value = 0, object extra = null)
    {
        Events.Add(eventName);
        Debug.Log("IvyCloud: " + eventName + " " + a + " " + b + " " + value + " " + extra);
    }
}
