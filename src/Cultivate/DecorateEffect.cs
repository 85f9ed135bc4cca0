using System;
using System.Collections;
using UnityEngine;

namespace Cultivate
{
    // Each effect flies a placeholder, then calls back.
    public class DecorateEffect : MonoBehaviour
    {
        private static DecorateEffect _instance;
        public static DecorateEffect Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("DecorateEffect").AddComponent<DecorateEffect>();
                }
                return _instance;
            }
        }

        private const float time = 0.5f;

        public void SetCoinEffect<T>(Vector3 from, Vector3 to, Action<T> callback, T arg)
        {
            StartCoroutine(Fly("CoinEffect", from, to, () => callback(arg)));
        }

        public void SetKeyEffect<T>(Vector3 from, Vector3 to, Action<T> callback, T arg)
        {
            StartCoroutine(Fly("KeyEffect", from, to, () => callback(arg)));
        }

        public void SetMultipleEffect<T>(GameObject from, Vector3 to, Action<T> callback, T arg)
        {
            StartCoroutine(Fly("MultipleEffect", from.transform.position, to, () => callback(arg)));
        }

        public void Wait<T>(Action<T> callback, T arg)
        {
            StartCoroutine(Fly(null, Vector3.zero, Vector3.zero, () => callback(arg)));
        }

        private IEnumerator Fly(string name, Vector3 from, Vector3 to, Action done)
        {
            GameObject go = name != null ? new GameObject(name) : null;
            for (float t = 0f; t < time; t += Time.deltaTime)
            {
                if (go != null)
                {
                    go.transform.localPosition = Vector3.Lerp(from, to, t / time);
                }
                yield return null;
            }
            if (go != null)
            {
                Destroy(go);
            }
            done();
        }
    }
}
