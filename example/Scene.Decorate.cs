using Cultivate;
using UnityEngine;

public static partial class Scene
{
    // FrontUI's panel tweens (all: group 2 and lower; the lower panels: 1; the top centre: 2 alone),
    // the objects hidden until the start guide is done, the mission button.
    static partial void SetupDecorate(GameObject uiRoot)
    {
        Transform front = uiRoot.transform.Find("FrontUI");
        Transform animator = front.Find("uiTweenAnimator");
        DecorateTween(animator, "MainPanels", 0, new Vector3(0f, 300f, 0f));
        DecorateTween(animator, "LowerPanels", 1, new Vector3(0f, -300f, 0f));
        DecorateTween(animator, "TopCenter", 2, new Vector3(0f, 200f, 0f));
        Set(front.Find("uiLowerDecorate").GetComponent<UILowerDecorate>(), "uiTweenAnimator", animator.GetComponent<UITweenAnimator>());
        Set(front.GetComponent<UIDecorateScreen>(), "hideWhenStartGuild",
            new[] { front.Find("map").gameObject, front.Find("multipleScore").gameObject });
        front.Find("missionButton").gameObject.AddComponent<MissionButton>();
        new GameObject("tip_mission").transform.SetParent(front.Find("missionButton"));
        // The photo buttons on the shot button, as the scene's buttons call the screen.
        UIDecorateScreen screen = front.GetComponent<UIDecorateScreen>();
        Transform shot = front.Find("ShotButton");
        foreach (var (name, call) in new (string, System.Action)[] {
            ("Vertical", screen.OnTakePhotographReady_Vertical), ("Horizontal", screen.OnTakePhotographReady_Horizontal),
            ("ShotVertical", screen.OnTakePhotographShot_Vertical), ("ShotHorizontal", screen.OnTakePhotographShot_Horizontal) })
        {
            GameObject button = new GameObject(name);
            button.transform.SetParent(shot);
            UIEventListener.Get(button).onClick = go => call();
        }
    }

    static void DecorateTween(Transform parent, string name, int group, Vector3 hidden)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        TweenPosition tween = go.AddComponent<TweenPosition>();
        tween.tweenGroup = group;
        tween.duration = 0.3f;
        tween.from = hidden;
        tween.to = Vector3.zero;
    }
}
