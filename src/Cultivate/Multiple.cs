/*
 * Shows the current decorate level as a multiplier label, such as x3 for level 3, and plays the
 * attached animation.
 */
using UnityEngine;

namespace Cultivate
{
    public class Multiple : MonoBehaviour
    {
        [SerializeField]
        private UILabel label;
        [SerializeField]
        private Animation anim;

        public void PlayAnimation()
        {
            label.text = "x" + GameDataInfo.Instance.level;
            anim.Play();
        }
    }
}
