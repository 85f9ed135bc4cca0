using UnityEngine;

namespace Cultivate
{
    public class MissionButton : MonoBehaviour
    {
        public static MissionButton instance;

        [SerializeField]
        private GameObject tip;

        private void Awake()
        {
            instance = this;
        }

        public void CheckShowTip()
        {
            tip.SetActive(SideMissions.Instance().CurrentSetCompleted());
        }
    }
}
