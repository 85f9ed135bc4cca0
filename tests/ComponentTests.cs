/*
 * Tests single components on bare GameObjects made inside each test, without launching the game.
 * xUnit builds a new class instance for every test, so the constructor's Launch reset and fresh
 * persistentDataPath folder apply to each one. Fields the components set up are read by name
 * through Launch.Field. Wire stands in for the scene's binding of a button to a component method,
 * so Launch.Tap reaches that method.
 */
using UnityEngine;
using Xunit;

public class ComponentTests
{
    public ComponentTests()
    {
        Launch.Reset();
        Application.persistentDataPath = Launch.NewFolder();
    }

    static T Get<T>(object c, string field) { return Launch.Field<T>(c, field); }

    // The scene's button calling the component.
    static void Wire(GameObject go, System.Action call) { UIEventListener.Get(go).onClick = g => call(); }

    [Fact]
    public void TabsSwapAndTheTopRunsLabelFollowsTheFlag()
    {
        var go = new GameObject("Tabs");
        // The object stays inactive while the anchor is added and the flag set, so both are in
        // place when it becomes active.
        go.SetActive(false);
        var tabs = go.AddComponent<GameOverTabHelper>();
        var label = Get<UILabel>(tabs, "_toprunTabLabel");
        var anchor = label.gameObject.AddComponent<UIAnchor>();
        var flag = Get<UISprite>(tabs, "_toprunTabFlag");
        flag.spriteName = "flag_US";
        go.SetActive(true);

        var leaderOn = Get<GameObject>(tabs, "_leaderhelmTabActive");
        Assert.True(leaderOn.activeSelf);
        // With a flag sprite the label's anchor is offset 14 pixels; with an empty sprite name the
        // offset is 0.
        Assert.Equal(new Vector2(14, -2), anchor.pixelOffset);

        var toprun = Get<GameObject>(tabs, "_toprunTabInactive");
        Wire(toprun, tabs.TopRunTapped);
        flag.spriteName = "";
        Launch.Tap(toprun);
        Assert.False(toprun.activeSelf);
        Assert.False(leaderOn.activeSelf);
        // Choosing the top-runs tab colours its label 28, 103, 156 and hides the leader tab; going
        // back sets a black effect colour.
        Assert.Equal(new Color32(28, 103, 156, 255), label.color);
        Assert.Equal(new Vector2(0, -2), anchor.pixelOffset);

        var leader = Get<GameObject>(tabs, "_leaderhelmTabInactive");
        Wire(leader, tabs.LeaderhelmTapped);
        flag.spriteName = "flag_FR";
        Launch.Tap(leader);
        Assert.True(toprun.activeSelf);
        Assert.Equal(Color.black, label.effectColor);
        Assert.Equal(new Vector2(14, -2), anchor.pixelOffset);
    }

    [Fact]
    public void TaskUITapSpeedsUpUntilDisabled()
    {
        var first = new GameObject("TaskUI").AddComponent<GameOverTaskUI>();
        var ui = new GameObject("TaskUI").AddComponent<GameOverTaskUI>();
        // The first instance keeps Instance while it lives; once it is destroyed, the second one
        // becomes Instance.
        Assert.Same(first, GameOverTaskUI.Instance);
        Object.Destroy(first.gameObject);
        Assert.Same(ui, GameOverTaskUI.Instance);

        Wire(ui.gameObject, ui.OnClickTaskUI);
        Launch.Tap(ui.gameObject);
        // A tap doubles the progress speed to 2, and disabling the component sets it back to 1.
        Assert.Equal(2f, Get<float>(ui, "ProgerssValueSpeed"));
        ui.enabled = false;
        Assert.Equal(1f, Get<float>(ui, "ProgerssValueSpeed"));
    }

    [Fact]
    public void ShadowsCopyTheFrontEveryFrame()
    {
        var sprite = new GameObject("Icon").AddComponent<UISprite>();
        var s = sprite.gameObject.AddComponent<UISpriteShadowHelper>();
        var label = new GameObject("Title").AddComponent<UILabel>();
        var t = label.gameObject.AddComponent<UITextShadowHelper>();
        sprite.spriteName = "coin";
        sprite.color = Color.black;
        label.text = "Hello";
        t.shadowColor = Color.gray;
        // After one frame the shadows copy the sprite name and text. The sprite turns white and
        // its shadow magenta, and both the label's effect colour and the text shadow take
        // shadowColor.
        Launch.Frames(1);

        Assert.Equal("coin", s.shadow.spriteName);
        Assert.Equal(Color.white, sprite.color);
        Assert.Equal(Color.magenta, s.shadow.color);
        Assert.Equal("Hello", t.shadow.text);
        Assert.Equal(Color.gray, label.effectColor);
        Assert.Equal(Color.gray, t.shadow.color);

        sprite.spriteName = "key";
        label.text = "Bye";
        // Later changes are copied again on the next frame.
        Launch.Frames(1);
        Assert.Equal("key", s.shadow.spriteName);
        Assert.Equal("Bye", t.shadow.text);
    }

    [Fact]
    public void GlowShowsAndHidesItsRendererAndAnimation()
    {
        var glow = new GameObject("Glow").AddComponent<Glow>();
        glow.SetVisible(false);
        // Hiding turns off the renderer, the animation and the component; showing turns all three
        // on.
        Assert.False(glow.meshRenderer.enabled || glow.anim.isPlaying || glow.enabled);
        glow.SetVisible(true);
        Assert.True(glow.meshRenderer.enabled && glow.anim.isPlaying && glow.enabled);
    }

    [Fact]
    public void ASharedMeshIsGrownOnceForTwoObjects()
    {
        // Vertices at -1 and 1 give bounds of size 2. The first GrowMeshBounds grows the shared
        // mesh to 5, and the second leaves it at 5.
        var mesh = new Mesh { vertices = new[] { new Vector3(-1, -1, -1), new Vector3(1, 1, 1) } };
        for (int i = 0; i < 2; i++)
        {
            var go = new GameObject("Coin");
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<GrowMeshBounds>();
            Assert.Equal(new Vector3(5, 5, 5), mesh.bounds.size);
        }
    }

    [Fact]
    public void GuardFollowsTheCharacterXAndY()
    {
        var character = new GameObject("Character");
        var guard = new GameObject("Guard").AddComponent<GuardSwitchLane>();
        guard.character = character;
        guard.transform.position = new Vector3(0, 0, -4);
        character.transform.position = new Vector3(2, 1, 9);
        Launch.Frames(1);
        // The guard copies x and y from the character and keeps its own z of -4.
        Assert.Equal(new Vector3(2, 1, -4), guard.transform.position);
        character.transform.position = new Vector3(-2, 0, 12);
        Launch.Frames(1);
        Assert.Equal(new Vector3(-2, 0, -4), guard.transform.position);
    }

    [Fact]
    public void CameraShotPlaysForwardAndBack()
    {
        var shot = new GameObject("ShotButton").AddComponent<UICameraShot>();
        var anim = Get<Animation>(shot, "anim");
        shot.PlayForward();
        var sprite = Get<UISprite>(shot, "sprite");
        var box = Get<Collider>(shot, "bCollider");
        Assert.True(anim.isPlaying && sprite.enabled && box.enabled);
        // Forward plays shotAnim at speed 1 with the sprite and collider on; reversed plays it at
        // -1 and turns both off.
        Assert.Equal(1f, anim["shotAnim"].speed);
        shot.PlayReversed();
        Assert.Equal(-1f, anim["shotAnim"].speed);
        Assert.False(sprite.enabled || box.enabled);
    }

    [Fact]
    public void ClickButtonSendsItsScreenName()
    {
        var btn = new GameObject("ShopBtn").AddComponent<UmEventClickBtn>();
        btn.toPanelString = "shop";
        Launch.Tap(btn.gameObject);
        // The event is ui_click_screen_ plus toPanelString; an empty string sends nothing, so only
        // one event remains.
        Assert.Equal(new[] { "ui_click_screen_shop" }, IvyCloud.Instance.Events);
        btn.toPanelString = "";
        Launch.Tap(btn.gameObject);
        Assert.Single(IvyCloud.Instance.Events);
    }
}
