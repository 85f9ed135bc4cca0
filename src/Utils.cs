using UnityEngine;

public static class Utils
{
    public static T FindObject<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    // Reads Resources/Data/<name> as JSON; null when there is no such file.
    public static T LoadData<T>(string name) where T : class
    {
        TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
        return asset == null ? null : JsonUtility.FromJson<T>(asset.text);
    }
}
