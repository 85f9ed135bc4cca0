/*
 * A loading popup that, three seconds after being enabled, reports a net error and closes itself;
 * tapping does the same at once and stops the timer so the delayed close does not also run.
 */
using System.Collections;
using UnityEngine;


public class VideoLoadingUi : UIBaseScreen
{
    void OnEnable()
    {
        StartCoroutine(CloseVideoLoading());
    }

    IEnumerator CloseVideoLoading()
    {
        yield return new UnityEngine.WaitForSeconds(3);

        UISliderInController.Instance.OnNetErrorPickedUp();
        UIScreenController.Instance.ClosePopup(null);
    }

    public void OnClickPanel()
    {
        UISliderInController.Instance.OnNetErrorPickedUp();

        UIScreenController.Instance.ClosePopup(null);
        this.StopAllCoroutines();
    }

}
