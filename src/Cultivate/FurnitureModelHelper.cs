using UnityEngine;

namespace Cultivate
{
    public class FurnitureModelHelper : MonoBehaviour
    {
        public Transform UIPoint;
    }
}
