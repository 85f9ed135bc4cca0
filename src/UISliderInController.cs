/*
 * Shows a notice object and hides it two seconds after the latest call, through a lazily created
 * component on a new GameObject.
 */
using UnityEngine;

// Slides in short notices over the UI.
public class UISliderInController : MonoBehaviour
{
    private static UISliderInController _instance;

    // "No video available".
    public GameObject notice;

    public static UISliderInController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("UISliderInController").AddComponent<UISliderInController>();
                _instance.notice.SetActive(false);
            }

            return _instance;
        }
    }

    public void OnNetErrorPickedUp()
    {
        notice.SetActive(true);
        // Cancelling first restarts the timer, so calls one second apart keep the notice up until
        // two seconds after the last call.
        CancelInvoke();
        Invoke("HideNotice", 2f);
    }

    void HideNotice()
    {
        notice.SetActive(false);
    }
}
