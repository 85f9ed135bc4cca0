using UnityEngine;

public static partial class Scene
{
    static partial void SetupRewards(GameObject uiRoot)
    {
        GameObject Obj(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }
        T Child<T>(GameObject parent, string name) where T : Component
        {
            return Obj(parent, name).AddComponent<T>();
        }

        // The race result: one layout with a native ad (0) and one without (1).
        GameObject race = uiRoot.transform.Find("RaceGameOverScreen").gameObject;
        UILabel[] coinLbl = new UILabel[2];
        BoxCollider[] doubleCollider = new BoxCollider[2];
        RaceGameOverCell[][] cells = { new RaceGameOverCell[2], new RaceGameOverCell[2], new RaceGameOverCell[2] };
        for (int i = 0; i < 2; i++)
        {
            GameObject layout = Obj(race, "Layout" + i);
            coinLbl[i] = Child<UILabel>(layout, "CoinLabel");
            doubleCollider[i] = Child<BoxCollider>(layout, "DoubleButton");
            for (int j = 0; j < 3; j++)
                cells[j][i] = Child<RaceGameOverCell>(layout, "Cell" + (j + 1));
        }
        RaceGameOverScreen screen = race.GetComponent<RaceGameOverScreen>();
        Set(screen, "coinLbl", coinLbl);
        Set(screen, "doubleCollider", doubleCollider);
        Set(screen, "one", cells[0]);
        Set(screen, "two", cells[1]);
        Set(screen, "three", cells[2]);
        Set(screen, "bottomButtons", new GameObject[] { Obj(race, "HomeButton"), Obj(race, "AgainButton") });

        GameObject popup = uiRoot.transform.Find("ReturnRewardPopup").gameObject;
        UIRewardHelp[] helps = { Child<UIRewardHelp>(popup, "Reward0"), Child<UIRewardHelp>(popup, "Reward1") };
        foreach (UIRewardHelp h in helps)
            h.spacing = 10;
        popup.GetComponent<ReturnRewardPopup>().uiRewardHelps = helps;

        // The update check; its serialized child (the update prompt) is made with the component.
        Child<Version>(uiRoot, "Version");

        // The buttons, each tap running its delegates in order, as the scene wires them.
        UIScreenController Ui() => UIScreenController.Instance;
        void Tap(GameObject go, params System.Action[] calls)
        {
            foreach (System.Action call in calls)
                UIEventListener.Get(go).onClick += _ => call();
        }
        GameObject Popup(string name) => uiRoot.transform.Find(name).gameObject;
        foreach (BoxCollider button in doubleCollider)
            Tap(button.gameObject, screen.OnDoubleClick);
        ReturnRewardPopup ret = popup.GetComponent<ReturnRewardPopup>();
        Tap(Obj(popup, "CollectButton"), ret.OnClickGetReward);
        Tap(Obj(popup, "DoubleButton"), ret.OnClickDouBleGet);
        SubscriptionPopup sub = Popup("SubscribePopup").GetComponent<SubscriptionPopup>();
        Tap(sub.transform.Find("buyButton").gameObject, sub.Pay);
        Tap(sub.transform.Find("purchaseButton").gameObject, sub.CheckSubscriptionActive);
        Tap(Obj(Popup("RatePopup"), "GoodButton"), Popup("RatePopup").GetComponent<RatePopup>().GoodBtnOnClick);
        ReloadDataScreen reload = Popup("ReloadDataScreen").GetComponent<ReloadDataScreen>();
        Tap(Obj(reload.gameObject, "CommitButton"), reload.OnCommitClick, () => Ui().ClosePopup());
        Tap(Obj(reload.gameObject, "NewGameButton"), reload.OnNewGameClick, () => Ui().PushScreen("FrontUI"));
        Tap(Popup("Videoloading"), Popup("Videoloading").GetComponent<VideoLoadingUi>().OnClickPanel);
        Tap(Obj(Popup("WatchFreeViewPopup"), "FreeViewButton"), Popup("WatchFreeViewPopup").GetComponent<WatchFreeViewPopup>().OnFreeViewClick);
        foreach (string name in new[] { "SubscribePopup", "NoNetworkPopup", "FreeRewardPopup", "WatchFreeViewPopup" })
            Tap(Obj(Popup(name), "CloseButton"), () => Ui().ClosePopup());
    }
}
