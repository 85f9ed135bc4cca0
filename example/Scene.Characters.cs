using UnityEngine;

public static partial class Scene
{
    // The select button prefab, the arrows and skin buttons; the trial popup's toggle and no-thanks.
    static partial void SetupCharacters(GameObject uiRoot)
    {
        GameObject button = new GameObject("CharacterSelectButton");
        button.transform.SetParent(Prefabs);
        CharacterSelectButton select = button.AddComponent<CharacterSelectButton>();
        select.selectColor = Color.white;
        select.selectedColor = Color.gray;
        Set(select, "timeFormat", "{0:00}:{1:00}:{2:00}");
        Set(select, "lockedFormat", "Complete {0} to unlock {1}");
        Set(select, "characterTypeForTry", new[] { Characters.CharacterType.Sam, Characters.CharacterType.Ada });
        // Each state's labels and icons sit under the object that state shows.
        foreach (string group in new[] { "selectGo selectLbl", "buyGo buyAmountLbl buyUnitSpr buyYouHaveLbl",
            "lockedGo lockedDescripeLbl", "lockedThemeGo lockedAmountLbl lockedUnitSpr lockedYouHaveLbl lockDescripeLbl",
            "freeBtn watchNumDesLabel watchNumLabel watchTime checkRewardColor videoIcon videoLabel" })
        {
            string[] names = group.Split(' ');
            for (int i = 1; i < names.Length; i++)
            {
                button.transform.Find(names[i]).SetParent(button.transform.Find(names[0]));
            }
        }
        Transform chars = uiRoot.transform.Find("CharacterScreen");
        CharacterScreen screen = chars.GetComponent<CharacterScreen>();
        Set(screen, "characterSelectButtonPrefab", button);
        // The arrows, and a button per skin.
        Button(chars, "leftArrow", screen.OnLeftArrowClick);
        Button(chars, "rightArrow", screen.OnRightArrowClick);
        Button(chars, "skin0", () => CharacterScreenManager.Instance.OnThemeButtonClick(0));
        Button(chars, "skin1", () => CharacterScreenManager.Instance.OnThemeButtonClick(1));

        Transform trial = uiRoot.transform.Find("TryRolePopup");
        TrialRolePopup popup = trial.GetComponent<TrialRolePopup>();
        EventDelegate.Add(trial.GetComponentsInChildren<UIToggle>(true)[0].onChange, popup.OnIgnoreTrailTolePopup);
        UIEventListener.Get(trial.Find("noThankGo").gameObject).onClick = go => UIScreenController.Instance.ClosePopup();
    }

    static void Button(Transform parent, string name, System.Action click)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        UIEventListener.Get(go).onClick = g => click();
    }
}
