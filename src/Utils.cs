using UnityEngine;

public static class Utils
{
    public static T FindObject<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    // Reads Resources/Data/<name> as JSON.
    public static T LoadData<T>(string name)
    {
        return JsonUtility.FromJson<T>(Resources.Load<TextAsset>("Data/" + name).text);
    }
}
