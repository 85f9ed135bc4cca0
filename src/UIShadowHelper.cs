using UnityEngine;

// Keeps a shadow widget in step with the front widget on this object.
public abstract class UIShadowHelper<T> : MonoBehaviour where T : UIWidget
{
    public T shadow;
    protected T _front;

    void Update()
    {
        if (_front == null)
        {
            _front = GetComponent<T>();
        }
        if (_front != null && shadow != null)
        {
            withUpdate();
        }
    }

    protected abstract void withUpdate();
}
