/*
 * Keeps one current screen and a stack of popups over it, found by object name among the root's
 * children at Start. Opening a screen or popup activates it, runs Init the first time, then Show
 * and GainFocus, and the one below loses focus. Pushing a screen hides every popup and the old
 * screen. Queued popups open one at a time, only while no popup is open, and are retried after
 * each screen push and popup close. Each frame it saves changed game data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// On the UI root: one screen at a time, with a stack of popups over it.
public class UIScreenController : MonoBehaviour
{
    public enum DeviceType
    {
        Normal,
        iPhoneX
    }

    public static UIScreenController Instance { get; private set; }

    // The root's fixed virtual height.
    public int manualHeight = 1920;

    Dictionary<string, UIBaseScreen> screens = new Dictionary<string, UIBaseScreen>();
    HashSet<UIBaseScreen> inited = new HashSet<UIBaseScreen>();
    List<UIBaseScreen> popups = new List<UIBaseScreen>();
    Queue<string> queued = new Queue<string>();
    UIBaseScreen screen;

    public string CurrentScreen
    {
        get { return screen != null ? screen.name : null; }
    }

    public string TopPopup
    {
        get { return popups.Count > 0 ? popups[popups.Count - 1].name : null; }
    }

    // 19.5:9 or taller.
    public DeviceType curDeviceType
    {
        // E.g. at 1080x2340, 2340*9 = 21060 and 1080*19.5 = 21060, so the ratio counts as iPhoneX;
        // a landscape screen is always Normal.
        get { return Screen.height * 9f >= Screen.width * 19.5f ? DeviceType.iPhoneX : DeviceType.Normal; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        foreach (UIBaseScreen s in GetComponentsInChildren<UIBaseScreen>(true))
        {
            // A later child with the same name replaces the earlier one.
            screens[s.name] = s;
        }

        PushScreen("FrontUI");

        // A saved game waits to be restored: the player chooses over the main screen.
        if (SaveAndLoadData.Instance.FileBytes != null)
        {
            PushPopup("ReloadDataScreen");
        }
    }

    // What changed in the game data is written at the end of the frame it changed in.
    void Update()
    {
        GameDataInfo.Instance.SaveIfDirty();
    }

    public float UIRootHeight()
    {
        return manualHeight;
    }

    public bool CheckNetwork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    UIBaseScreen Top()
    {
        return popups.Count > 0 ? popups[popups.Count - 1] : screen;
    }

    // Made active first, so OnEnable has run before Init and Show.
    void Open(UIBaseScreen s)
    {
        s.gameObject.SetActive(true);
        // HashSet.Add returns false for a screen seen before, so Init runs only on its first
        // opening.
        if (inited.Add(s))
        {
            s.Init();
        }
        s.Show();
        s.GainFocus();
    }

    public void PushScreen(string name)
    {
        while (popups.Count > 0)
        {
            UIBaseScreen p = popups[popups.Count - 1];
            popups.RemoveAt(popups.Count - 1);
            p.Hide();
        }
        if (screen != null)
        {
            screen.Hide();
        }

        // An unknown name throws, after the old screen and popups have already been hidden.
        screen = screens[name];
        Open(screen);
        PushQueued();
    }

    public void PushPopup(string name)
    {
        Top().LooseFocus();
        UIBaseScreen p = screens[name];
        popups.Add(p);
        Open(p);
    }

    public void ClosePopup(Action callback = null)
    {
        // Requires an open popup; with none, the index is -1 and this throws.
        UIBaseScreen p = popups[popups.Count - 1];
        popups.RemoveAt(popups.Count - 1);
        p.Hide();
        Top().GainFocus();
        // When the last popup closes, the next queued popup opens before the callback runs.
        PushQueued();

        if (callback != null)
        {
            callback();
        }
    }

    public void QueuePopup(string name)
    {
        queued.Enqueue(name);
        // Opens at once if no popup is open; otherwise it waits for the stack to empty.
        PushQueued();
    }

    // A queued popup waits until no popup is open.
    void PushQueued()
    {
        if (popups.Count == 0 && queued.Count > 0)
        {
            PushPopup(queued.Dequeue());
        }
    }

    public void QueueChest()
    {
        // Turns pending celebrations into queued popups; when multiple queued celebrations are not
        // allowed, only one is taken per call.
        while (CelebrationRewardManager.rewardsToUnlockCount > 0)
        {
            CelebrationRewardManager.TakeNext();
            QueuePopup("CelebrationPopup");
            if (!CelebrationRewardManager.canShowMultipleQueuedCelebrations)
            {
                break;
            }
        }
    }

    public void ShowUnlockAnimationForCharacter(Characters.CharacterType type, int themeId)
    {
        CelebrationRewardManager.AddRewardToUnlock(new CelebrationReward()
        {
            CelebrationRewardOrigin = CelebrationRewardOrigin.CharacterPurchase,
            rewardType = themeId > 0 ? CelebrationRewardType.theme : CelebrationRewardType.character,
            characterType = type,
            characterThemeIndex = themeId
        }, true);
        CelebrationRewardManager.TakeNext();
        // Pushed directly instead of queued, so it opens even over popups already open.
        PushPopup("CelebrationPopup");
    }
}
