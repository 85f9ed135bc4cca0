/*
 * Shows or hides a glow effect by switching a child mesh renderer on or off and playing or
 * stopping a child animation, enabling or disabling this component to match.
 */
using UnityEngine;

public class Glow : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public Animation anim;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it fills both
    /// references from the children.
    /// </summary>
    public void Reset()
    {
        this.meshRenderer = GetComponentInChildren<MeshRenderer>();
        this.anim = GetComponentInChildren<Animation>();
    }

    /// <summary>
    /// Fills in any reference left unassigned in the inspector.
    /// </summary>
    void Awake()
    {
        if (meshRenderer == null)
        {
            this.meshRenderer = GetComponentInChildren<MeshRenderer>();
        }
        if (anim == null)
        {
            this.anim = GetComponentInChildren<Animation>();
        }
    }

    public void SetVisible(bool visible)
    {
        if (meshRenderer != null)
        {
            meshRenderer.enabled = visible;
            enabled = visible;
        }
        if (anim != null)
        {
            if (visible)
            {
                enabled = visible;
                anim.Play();
            }
            else
            {
                anim.Stop();
                enabled = visible;
            }
        }
    }
}
