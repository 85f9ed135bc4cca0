/*
 * Sends a click statistic named "ui_click_screen_" plus toPanelString, so "Shop" gives
 * "ui_click_screen_Shop"; null or empty sends nothing.
 */
using UnityEngine;

public class UmEventClickBtn : MonoBehaviour
{
    public string toPanelString;
    public string[] IdString = new string[2];

    public void OnClick()
    {
            if (!string.IsNullOrEmpty(toPanelString))
            {
                IvyCloud.Instance.Statistics(string.Empty, string.Empty, "ui_click_screen_" + toPanelString, 0, null);
            }
    }

}
