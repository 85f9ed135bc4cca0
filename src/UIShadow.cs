/*
 * Two ExecuteInEditMode helpers whose withUpdate overrides keep a shadow widget matched to its
 * front widget, in the editor as at runtime. The sprite version copies the sprite name; the label
 * version copies text and also uses the shadow color as the front label's effect color.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UISpriteShadowHelper : UIShadowHelper<UISprite>
{
    public Color frontColor = Color.white;
    public Color shadowColor = Color.magenta;

    protected override void withUpdate()
    {
        // Each property is assigned only when it differs, avoiding needless writes.
        if (_front.color != frontColor)
        {
            _front.color = frontColor;
        }
        if (shadow.color != shadowColor)
        {
            shadow.color = shadowColor;
        }
        if (shadow.spriteName != _front.spriteName)
        {
            shadow.spriteName = _front.spriteName;
        }
    }
}

[ExecuteInEditMode]
public class UITextShadowHelper : UIShadowHelper<UILabel>
{
    public Color frontColor = Color.white;
    public Color shadowColor = Color.magenta;

    protected override void withUpdate()
    {
        if (_front.color != frontColor)
        {
            _front.color = frontColor;
        }
        if (_front.effectColor != shadowColor)
        {
            _front.effectColor = shadowColor;
        }
        if (shadow.text != _front.text)
        {
            shadow.text = _front.text;
        }
        if (shadow.color != shadowColor)
        {
            shadow.color = shadowColor;
        }
    }
}
