/*
 * Fills one result row's labels, with the time in whole seconds and an "s" (42 gives "42s"), and
 * shows the mark if the row is the player's.
 */
using UnityEngine;

// One finisher's row on the race result screen.
public class RaceGameOverCell : MonoBehaviour
{
    [SerializeField]
    UILabel timeLbl;
    [SerializeField]
    UILabel countryLbl;
    [SerializeField]
    UILabel nameLbl;
    [SerializeField]
    GameObject playerMark;

    public void Set(int time, string countryCode, string playerName, int character, int themeId, bool isPlayer)
    {
        timeLbl.text = time + "s";
        countryLbl.text = countryCode;
        nameLbl.text = playerName;
        playerMark.SetActive(isPlayer);
    }
}
