using UnityEngine;

public class City : ScriptableObject
{
    public string[] subScenes;
}
