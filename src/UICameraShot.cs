/*
 * Shows or hides the camera-shot button by playing the single shotAnim clip forward or backward,
 * and turns the sprite and collider on or off with it.
 */
using UnityEngine;

public class UICameraShot : MonoBehaviour
{
    #region 字段
    [SerializeField]
    private Animation  anim;
    [SerializeField]
    private Collider   bCollider;
    [SerializeField]
    private UISprite sprite;

    #endregion

    #region 公共方法

    /// <summary>
    /// Speed 1 plays the clip forward, and the sprite and collider are enabled so the button can be
    /// seen and clicked.
    /// </summary>
    public void PlayForward()
    {
        anim["shotAnim"].speed = 1f;
        anim.Play();
        sprite.enabled = true;
        bCollider.enabled = true;
    }

    /// <summary>
    /// Speed -1 plays the same clip backward; the sprite and collider are turned off at once.
    /// </summary>
    public void PlayReversed()
    {
        anim["shotAnim"].speed = -1f;
        anim.Play();
        sprite.enabled = false;
        bCollider.enabled = false;

    }

    #endregion
}
