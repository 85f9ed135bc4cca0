/*
 * Previews saved data read from SaveAndLoadData's file bytes, then lets the player keep it with
 * Replace or discard it with Clear.
 */
using System;
using UnityEngine;

public class ReloadDataScreen : UIBaseScreen
{
    [SerializeField]
    UILabel coinsLbl;
    [SerializeField]
    UILabel keysLbl;
    [SerializeField]
    UILabel levelLbl;

    public override void Show()
    {
        base.Show();
        int coins, keys, level;
        GameDataInfo.Instance.Load(SaveAndLoadData.Instance.FileBytes, out coins, out keys, out level);
        coinsLbl.text = coins.ToString();
        keysLbl.text = keys.ToString();
        levelLbl.text = level.ToString();
        // The key is written on Show and deleted by either button, so it persists only while no
        // choice has been made.
        PlayerPrefs.SetInt("ReloadDataScreen", 0);
    }

    public void OnCommitClick()
    {
        SaveAndLoadData.Instance.Replace();
        PlayerPrefs.DeleteKey("ReloadDataScreen");
    }

    public void OnNewGameClick()
    {
        SaveAndLoadData.Instance.Clear();
        PlayerPrefs.DeleteKey("ReloadDataScreen");
    }
}
