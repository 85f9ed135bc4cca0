/*
 * Base class for screens the controller opens; the hooks do nothing by default, and Hide only
 * deactivates the object.
 */
using UnityEngine;

public class UIBaseScreen : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Show()
    {
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void GainFocus()
    {
    }

    public virtual void LooseFocus()
    {
    }
}
