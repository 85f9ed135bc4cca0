/*
 * Switches a game-over screen between two tabs: the selected tab shows its active object and
 * highlighted label, while the other shows its inactive object and a plain label. Awake selects
 * the leaderhelm tab first, and every tab switch and OnEnable re-runs RefreshFlag so the top-run
 * label position follows its flag sprite.
 */
using UnityEngine;

public class GameOverTabHelper : MonoBehaviour
{
    [SerializeField]
    private GameObject _leaderhelmTabActive;
    [SerializeField]
    private GameObject _leaderhelmTabInactive;
    [SerializeField]
    private UILabel _leaderhelmTabLabel;
    [SerializeField]
    private GameObject _toprunTabActive;
    [SerializeField]
    private GameObject _toprunTabInactive;
    [SerializeField]
    private UILabel _toprunTabLabel;
    [SerializeField]
    private UISprite _toprunTabFlag;

    // value add as offset to the top-run tab label position X
    private int toprunLabelPixelOffsetX = 14;

    // value add as offset to the top-run tab label position Y
    private int toprunLabelPixelOffsetY = -2;

    void Awake()
    {
        // Runs before OnEnable, so the screen starts with the leaderhelm tab selected.
        LeaderhelmTapped();
    }

    public void LeaderhelmTapped()
    {
        RefreshFlag();
        _leaderhelmTabActive.SetActive(true);
        _leaderhelmTabInactive.SetActive(false);
        SetLabelActive(_leaderhelmTabLabel, true);

        _toprunTabActive.SetActive(false);
        _toprunTabInactive.SetActive(true);
        SetLabelActive(_toprunTabLabel, false);
    }

    void OnEnable()
    {
        RefreshFlag();
    }

    public void RefreshFlag()
    {
        UIAnchor toprunLabelAnchor = _toprunTabLabel.GetComponent<UIAnchor>();
        // An empty sprite name gives the label only the vertical offset (0, -2); any named flag
        // sprite gives (14, -2).
        if (_toprunTabFlag.spriteName == string.Empty)
        {
            toprunLabelAnchor.pixelOffset = new Vector2(0, toprunLabelPixelOffsetY);
        }
        else
        {

            toprunLabelAnchor.pixelOffset =
                new Vector2(toprunLabelPixelOffsetX, toprunLabelPixelOffsetY);
        }
    }

    void SetLabelActive(UILabel label, bool isActive)
    {
        // Active labels get blue text with a white effect; inactive ones get white text with a
        // black effect.
        if (isActive)
        {
            label.color = new Color32(28, 103, 156, 255);
            label.effectColor = new Color32(255, 255, 255, 255);
        }
        else
        {
            label.color = new Color32(255, 255, 255, 255);
            label.effectColor = new Color32(0, 0, 0, 255);
        }
    }


    /// <summary>
    /// Mirrors LeaderhelmTapped with the two tabs' roles swapped.
    /// </summary>
    public void TopRunTapped()
    {
        RefreshFlag();
        _leaderhelmTabActive.SetActive(false);
        _leaderhelmTabInactive.SetActive(true);
        SetLabelActive(_leaderhelmTabLabel, false);
        
        _toprunTabActive.SetActive(true);
        _toprunTabInactive.SetActive(false);
        SetLabelActive(_toprunTabLabel, true);
    }
}
