/*
 * Keeps the pending tip names in memory and, as one comma-joined string, in PlayerPrefsDict. It
 * shows or hides matching tip objects under a given UI object. InitNotificationData loads the
 * saved list. SetTip changes one tip, saves the list and calls the single registered callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Pending tips by name. An object named "tip_<name>" shows while tip <name> is pending.
public class NotificationsObserver
{
    private static NotificationsObserver _instance;
    public static NotificationsObserver instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NotificationsObserver();
            }
            return _instance;
        }
    }

    private const string Key = "NotificationTips";
    private const string Prefix = "tip_";
    private List<string> tips = new List<string>();
    private Action onChange;

    public void InitNotificationData()
    {
        // Empty entries are dropped, so a missing key gives an empty list; a tip name must not
        // contain a comma or it splits in two on the next load.
        tips = new List<string>(PlayerPrefsDict.GetString(Key, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
    }

    public void RegisterNotificationAction(Action action)
    {
        // Replaces any earlier callback, so only the last registered one is called.
        onChange = action;
    }

    public void SetNotificationShow(GameObject go)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            string name = t.gameObject.name;
            if (name.StartsWith(Prefix))
            {
                // Inactive children are searched too; e.g. an object "tip_mission" is active only
                // while "mission" is pending.
                t.gameObject.SetActive(tips.Contains(name.Substring(Prefix.Length)));
            }
        }
    }

    public void SetTip(string name, bool pending)
    {
        // Adding a tip already pending or removing one that is not leaves storage untouched and
        // skips the callback.
        if (tips.Contains(name) == pending)
        {
            return;
        }
        if (pending)
        {
            tips.Add(name);
        }
        else
        {
            tips.Remove(name);
        }
        PlayerPrefsDict.SetString(Key, string.Join(",", tips.ToArray()));
        if (onChange != null)
        {
            onChange();
        }
    }
}
