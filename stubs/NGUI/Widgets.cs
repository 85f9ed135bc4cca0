// Stand-in for NGUI's widgets: a widget holds its look and size; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ResizeFreely }

    public string text = "";
    public Color effectColor = Color.black;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    void Update()
    {
        // A freely resizing label is 20 pixels per character wide.
        if (overflowMethod == Overflow.ResizeFreely)
            width = 20 * (text ?? "").Length;
    }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
}

public class UISlider : MonoBehaviour { }

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool state;

    /// <summary>
    /// No radio groups in this stub: setting one toggle leaves the others alone, whereas in NGUI a
    /// toggle in a group turns the rest off.
    /// </summary>
    public bool value
    {
        get { return state; }
        set
        {
            if (state == value)
                return;
            state = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}
