using System.IO;
using UnityEngine;

// A saved game waiting to be restored: persistentDataPath/restore.dat, as a cloud copy or an older
// install leaves it.
public class SaveAndLoadData
{
    private static SaveAndLoadData _instance;
    public static SaveAndLoadData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveAndLoadData();
            }
            return _instance;
        }
    }

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "restore.dat"); }
    }

    public byte[] FileBytes
    {
        get { return File.Exists(FilePath) ? File.ReadAllBytes(FilePath) : null; }
    }

    public void Replace()
    {
        GameDataInfo.Instance.TakeOver(FileBytes);
        File.Delete(FilePath);
    }

    // A new game: a first run's game data and rooms.
    public void Clear()
    {
        GameDataInfo.Instance.Reset();
        File.Delete(Path.Combine(Application.persistentDataPath, "Decorate.json"));
        Cultivate.DataBase.Instance.data = new Cultivate.DataBase.SaveData();
        File.Delete(FilePath);
    }
}
