// Stand-in for NGUI's events and helpers: taps arrive as an OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback call)
    {
        EventDelegate del = new EventDelegate(call);
        list.Add(del);
        return del;
    }

    // Runs a copy of the list, so a delegate may add to it or clear it.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in list.ToArray())
            del.Execute();
    }

    public void Execute()
    {
        if (callback != null)
            callback();
    }
}

public static class NGUITools
{
    // A copy of the prefab (or a blank object) under parent, keeping its local position and scale.
    public static GameObject AddChild(GameObject parent, GameObject prefab = null)
    {
        GameObject go = prefab != null ? GameObject.Instantiate(prefab) : new GameObject("GameObject");
        Transform t = go.transform;
        Vector3 pos = t.localPosition, scale = t.localScale;
        t.parent = parent.transform;
        t.localPosition = pos;
        t.localScale = scale;
        return go;
    }
}
